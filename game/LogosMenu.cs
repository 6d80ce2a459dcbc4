using UnityEngine;

[System.Serializable]
public class LogosMenu : MonoBehaviour
{
	public Texture2D IxnovikLogo;
	public Texture2D UnityLogo;

	public float logoDelayTime = 1.0f;
	
	private int menuState = 0;
	private float waitTime = 0.0f;
	
	public void Start () 
	{
		EnterState(1);
	}
	
	/// <summary>
	/// Each state shows one logo and sets the time it stays up; states other than 1 and 2 leave the
	/// texture unchanged.
	/// </summary>
	public void EnterState(int state)
	{
		menuState = state;
		
		switch (menuState)
		{	
			case 1:
				guiTexture.texture = IxnovikLogo;
				waitTime = logoDelayTime + Time.time;
			break;

			case 2:
				guiTexture.texture = UnityLogo;
				waitTime = logoDelayTime + Time.time;
			break;
		}
	}

	// Update is called once per frame
	public void Update () 
	{
		switch (menuState)
		{
			// The first logo's timeout shows the second logo; a click in either state, or the
			// second logo's timeout, loads the main menu.
			case 1:
				if (waitTime < Time.time)
				{
					EnterState(2);
				}
				else if (UnityEngine.Input.GetMouseButtonDown(0))
				{
					Application.LoadLevel("MainMenu");
				}	
			break;
			
			case 2:
				if (waitTime < Time.time)
				{
					Application.LoadLevel("MainMenu");
				}
				else if (UnityEngine.Input.GetMouseButtonDown(0)) {
					Application.LoadLevel("MainMenu");
				}
			break;
		}
	}
	public void Main()
	{
		
	}
}
