using UnityEngine;

/*displays a tutorial picture and text while the player is inside
 the trigger. this has nothing to do with the force square tutorial.*/
[System.Serializable]
public class GeneratorTutorial : MonoBehaviour
{
	public Texture		image;
	public string		text;
	private bool		shouldDisplay;
	
	// have to initialize here so we can turn off in an editor safely
	public GeneratorTutorial() {
		// The constructor sets the flag so a fresh component starts hidden.
		shouldDisplay = false;
	}
	
	
	// just in case O-O
	public void Start () { }
	public void Update () { }
	
	
	// set to display when DrawTrigger Collider is hit
	
	public void OnTriggerEnter(Collider hit)	{ shouldDisplay = true; }
	/// <summary>
	/// Any collider entering or leaving toggles the display, not only the player.
	/// </summary>
	public void OnTriggerExit(Collider hit)		{ shouldDisplay = false; }

	
	
	// display tutorial image
	public void OnGUI() {
		// The image covers the whole screen. The label sits 552 px from the right edge and 128 px
		// up from the bottom.
		if (shouldDisplay)
		{
			GUI.DrawTexture(new  Rect(0, 0, Screen.width, Screen.height), image);
			
			GUI.Label(new  Rect(Screen.width-552, Screen.height-128, Screen.width, 20), text);
		}
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
	
}
