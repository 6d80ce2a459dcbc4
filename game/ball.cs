using UnityEngine;

// this is script that places the crate and then has some happy text tell you 
// what it does.

[System.Serializable]
public class ball : MonoBehaviour
{
	public Transform		start;
	public Transform		end;
	public Texture			image;
	private bool			test;
	private float			speed;
	private SuperUberMoveScript	moveClass;
	private bool			shouldDisplay;
	
	public ball() {
		test = true;
		speed = 1;
		shouldDisplay = false;
	}
	
	// initializes the class
	public void Start()
	{
		moveClass = new SuperUberMoveScript();
		// The object is placed at start, but moveClass is never stepped, so it stays there.
		this.transform.position = start.position;
	}
	
	// nothing
	public void Update () {	}
	
	
	// shows the text while inside the trigger
	public void OnTriggerEnter(Collider hit) {
			shouldDisplay = true;
	}
	public void OnTriggerExit(Collider hit) {
		shouldDisplay = false;
	}

		
	public void OnGUI() {
		if (shouldDisplay)
		{
			GUI.DrawTexture(new  Rect(0, 0, Screen.width, Screen.height), image);
			// The box warning uses the same overlay layout as GeneratorTutorial.
			GUI.Label(new  Rect(Screen.width-552, Screen.height-128, Screen.width, 20), "Look Out For The Box!");
		}
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
	
}
