using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns a copy of obj at this object's position, then slides the copy from there to obj's
/// position plus dist.
/// </summary>
public class InstantiateWallOFire : MonoBehaviour {
	
	
	public GameObject obj;
	public GameObject wall;
	public Vector3 dist; //The distance, set in the inspector, that this object should move
		
	public Vector3 rot;	//the direction, set in the inspector, that this object should rotate
	
	public Vector3 startLoc;
	
	public Vector3 endLoc;
	
	public Vector3 startRot;
	
	public float breakAngle = 45f;
	
	public Vector3 endRot;
	
	public float duration1 = 0.7f; //the duration it should take for the wall to hit the ground
	public float duration2 = 0.7f; //the duration it should take for the wall to spin
 
	bool opening = false; //whether the door is already openeing.

	public bool goingTo = true;  //the defauly binary setting for movng this object
	
	
	
	//used for lerping functions
	private float tLerpVal = 0;
	private float tSteps = 0;
    private float tStepDuration = 0;
    private float tStepSize = 0;
	private int index = 0;
	
	               
	//Start begins the functions for opening
	public IEnumerator Start(){	
		
		//save the position and rotation data for the original game object
		startLoc = obj.transform.position;
		endLoc  = obj.transform.position + dist;
		
		startRot = obj.transform.eulerAngles;
		
		
		
		wall = (GameObject)Instantiate(obj, transform.position, Quaternion.identity);
				
		// Waits one frame before starting the move.
		yield return new WaitForSeconds(0f);

		StartCoroutine(moveObject(wall, wall.transform.position, endLoc, duration1));
		
	}
	
	// Move to a position over time
	public IEnumerator moveObject(GameObject obj, Vector3 Pos1, Vector3 Pos2, float tDuration){
	
		// Splits the move into steps for 90 frames a second. Example: 0.7 seconds gives 63 steps
		// of about 0.0111 seconds each.
		tSteps = Mathf.Ceil(tDuration * 90.0f); // 90fps.
		tStepDuration = tDuration / tSteps;
		tStepSize = 1.0f / tSteps;
	
		for (index = 0; index < tSteps; ++index) {
			// The last loop value stays below 1, so the final snap sets the exact end point.
			tLerpVal = index * tStepSize;
			obj.transform.position = Vector3.Lerp(Pos1, Pos2, tLerpVal);
			yield return new WaitForSeconds(tStepDuration);
		}
	
		// Snap to final position.
		obj.transform.position = Pos2 ;
		
		
		
	}
	
	// Rotate to an angle over time
	public IEnumerator rotateObject(GameObject obj, Vector3 Rot1, Vector3 Rot2, float tDuration){
	
		// moveObject and rotateObject share these fields, so running both at once mixes their
		// steps.
		tSteps = Mathf.Ceil(tDuration * 90.0f); // 90fps.
		tStepDuration = tDuration / tSteps;
		tStepSize = 1.0f / tSteps;
	
		for (index = 0; index < tSteps; ++index) {
			tLerpVal = index * tStepSize;
			obj.transform.eulerAngles = Vector3.Lerp(Rot1, Rot2, tLerpVal);
			yield return new WaitForSeconds(tStepDuration);
		}
	
		// Snap to final rotation.
		obj.transform.eulerAngles = Rot2;
		
	
	}
}
