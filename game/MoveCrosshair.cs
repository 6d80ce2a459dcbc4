/*
 * Each frame, copies the mouse position onto the transform's x and y as fractions of the screen
 * size, clamping each to 0 or 1 when the pointer is off that edge.
 */
using UnityEngine;

//this script is used to make the crosshair KEEP-ON-SCREEN.
[System.Serializable]
public class MoveCrosshair : MonoBehaviour
{
	
	public void  Update (){
		Vector3 pos;
		// Dividing by Screen.width normalizes x: a pointer at 960 on a 1920-wide screen gives 0.5.
		if (UnityEngine.Input.mousePosition.x < Screen.width &&
			UnityEngine.Input.mousePosition.x/Screen.width > 0){
			pos = transform.position;
			pos.x = UnityEngine.Input.mousePosition.x/Screen.width;
			transform.position = pos;
		}
		else {
			pos = transform.position;
			// Only out-of-range x lands here: 0 or less clamps to 0, and Screen.width or more
			// clamps to 1.
			if (UnityEngine.Input.mousePosition.x < Screen.width)
				pos.x = 0;
			else
				pos.x = 1;
			transform.position = pos;
		}
		
		// Same as for x, using Screen.height; z is never changed.
		if (UnityEngine.Input.mousePosition.y < Screen.height &&
			UnityEngine.Input.mousePosition.y/Screen.height > 0){
			pos = transform.position;
			pos.y = UnityEngine.Input.mousePosition.y/Screen.height;
			transform.position = pos;
		}
		else {
			pos = transform.position;
			if (UnityEngine.Input.mousePosition.y < Screen.height)
				pos.y = 0;
			else
				pos.y = 1;
			transform.position = pos;
		}
	}
	public void Main (){ } //needed to make UnityScript treat these as "classes"
	
}
