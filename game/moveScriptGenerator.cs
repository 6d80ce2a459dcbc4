/*
 * Moves a target object between its start and an offset point when something collides with this
 * object, and shows a spawned light while it moves. A collision that passes the tag filter starts
 * a move toward the side chosen by goingTo. After activationTime it calls the exit handler itself,
 * which flips goingTo and sets isActive. When moveObject finishes, it snaps to the target, removes
 * the light and clears isActive and opening, allowing the next trigger.
 */
using UnityEngine;
using System.Collections;

public class moveScriptGenerator : MonoBehaviour {
	public GameObject lightPrefab;

	public GameObject activatedLight;
	public GameObject obj;

	public Vector3 dist;
	public Vector3 rot;
	public Vector3 startLoc;
	public Vector3 endLoc;
	public Vector3 startRot;
	public float breakAngle = 45;
	public Vector3 endRot;

	public float duration1 = 0.7f, duration2 = 0.7f;
	public float activationTime = 0;
	public bool goingTo = true, isActive = false;
	public string nonAgent1 = "Untagged";
	public string nonAgent2 = "Particle";
	public string nonAgent3 = "Untagged";
	public string nonAgent4 = "Untagged";

	private bool opening = false;
	private float tLerpVal = 0, tSteps = 0, tStepDuration = 0, tStepSize = 0; 
	private int index = 0;

	void Start (){
		startLoc = obj.transform.position;
		endLoc = obj.transform.position + dist;
		startRot = obj.transform.eulerAngles;
	}

	IEnumerator OnCollisionEnter(Collision collision) {
		bool going = true;
		float zAngle = 0f;
		// Euler z reads 0 to 360, so small tilts either way pass the check below, for example 20
		// or 340 with breakAngle 45.
		zAngle = Mathf.Abs(obj.transform.eulerAngles.z);
		if(collision.gameObject.tag == nonAgent1 || collision.gameObject.tag == nonAgent2 || collision.gameObject.tag == nonAgent3 || collision.gameObject.tag == nonAgent4){ yield break; }
		// isActive blocks new triggers while a move is in progress, opening until the exit logic has
		// set isActive; both are cleared when moveObject finishes.
		if(!isActive && !opening && (zAngle < breakAngle || zAngle > 360 - breakAngle)){
			opening = true;
			turnLightsOn();
			if(goingTo == going)StartCoroutine(moveObject(obj,obj.transform.position, endLoc, duration1));
			else StartCoroutine(moveObject(obj,obj.transform.position, startLoc, duration2));
			// The move runs on its own coroutine. This handler waits only activationTime, not the
			// whole move, before running the exit logic.
			yield return new WaitForSeconds(activationTime);
			OnCollisionExit(collision);
		}
	}

	void OnCollisionExit(Collision collision){
		bool going = true;
		if(collision.gameObject.tag == nonAgent1 || collision.gameObject.tag == nonAgent2 || collision.gameObject.tag == nonAgent3 || collision.gameObject.tag == nonAgent4){ return; }
		// This guard makes the goingTo flip happen once per activation, whether the exit comes
		// from the physics event or from the delayed call above.
		if(!isActive){
			isActive = true;
			if(goingTo == going) goingTo = false;
			else goingTo = true;

		}
	}

	public void turnLightsOn(){
		// The light is placed two units above this object and parented to it, so it follows. Only
		// the latest instance is kept in activatedLight, which turnLightsOff destroys.
		activatedLight = Instantiate(lightPrefab, transform.position + new Vector3(0,2,0), Quaternion.identity) as GameObject;
		activatedLight.transform.parent = transform;
	}
	public void turnLightsOff(){
		Destroy(activatedLight);

	}
		
		
	public IEnumerator moveObject (GameObject obj, Vector3 Pos1, Vector3 Pos2, float tDuration)
	{
		// A 1 second duration gives 90 steps of 1/90 s. The last loop lerp is 89/90, and the line
		// after the loop lands the object exactly on Pos2.
		tSteps = Mathf.Ceil(tDuration * 90);
		tStepDuration = (tDuration / tSteps);
		tStepSize = (1 / tSteps);
		
		for(index = 0; index < tSteps; index++) {
			tLerpVal = (index * tStepSize);
			obj.transform.position = Vector3.Lerp(Pos1, Pos2, tLerpVal);
			yield return new WaitForSeconds(tStepDuration);
		}
		
		obj.transform.position = Pos2;
		turnLightsOff();
		isActive = false;
		opening = false;
	}
	
	public IEnumerator rotateObject (GameObject obj, Vector3 Rot1, Vector3 Rot2, float tDuration) {
		tSteps = Mathf.Ceil(tDuration * 90);
		tStepDuration = (tDuration / tSteps);
		tStepSize = (1 / tSteps);
		
		for(index = 0; index < tSteps; index++) {
			tLerpVal = (index * tStepSize);
			obj.transform.eulerAngles = Vector3.Lerp(Rot1, Rot2, tLerpVal);
			yield return new WaitForSeconds(tStepDuration);
		}
		
		obj.transform.eulerAngles = Rot2;
	}
}
