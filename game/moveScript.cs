/*
 * Slides a target object between its starting position and a point offset by dist when a tagged
 * agent enters this trigger. Entry starts a move toward the side chosen by goingTo. A Player
 * leaving the trigger flips goingTo, so successive passes alternate direction. No move starts
 * while the object is tilted about z by breakAngle or more.
 */
using UnityEngine;
using System.Collections;

public class moveScript : MonoBehaviour {
	
	public GameObject obj;

	public Vector3 dist;
	public Vector3 rot;
	public Vector3 startLoc;
	public Vector3 endLoc;
	public Vector3 startRot;
	public float breakAngle = 45;
	public Vector3 endRot;

	public float duration1 = 0.7f, duration2 = 0.7f;
	public bool goingTo = true;
	public string nonAgent1 = "Projectile";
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

	void OnTriggerEnter(Collider other) {
		bool going = true;
		float zAngle = 0f;
		// Euler z reads 0 to 360, so a -10 degree tilt shows as 350. With breakAngle 45, both 30
		// and 350 pass the check below, while 90 fails.
		zAngle = Mathf.Abs(obj.transform.eulerAngles.z);
		if(other.CompareTag(nonAgent1) || other.CompareTag(nonAgent2) || other.CompareTag(nonAgent3) || other.CompareTag(nonAgent4)){ return; }
		if(zAngle < breakAngle || zAngle > 360 - breakAngle){
			// Moves from the current position, so a move interrupted midway still ends exactly at
			// the target; the interrupted move is stopped first.
			StopAllCoroutines();
			if(goingTo == going)StartCoroutine(moveObject(obj,obj.transform.position, endLoc, duration1));
			else StartCoroutine(moveObject(obj,obj.transform.position, startLoc, duration2));
		}
	}

	void OnTriggerExit(Collider other){
		bool going = true;
		if(other.CompareTag("Player")){
			if(goingTo == going) goingTo = false;
			else goingTo = true;
		}
	}

	public IEnumerator moveObject (GameObject obj, Vector3 Pos1, Vector3 Pos2, float tDuration)
	{
		// Uses about 90 steps per second. A 1 second move gives 90 steps, each waiting 1/90 s and
		// advancing 1/90 of the way. The loop's last lerp is 89/90, so the final assignment is
		// what lands the object exactly on Pos2.
		tSteps = Mathf.Ceil(tDuration * 90);
		tStepDuration = (tDuration / tSteps);
		tStepSize = (1 / tSteps);
		
		for(index = 0; index < tSteps; index++) {
			tLerpVal = (index * tStepSize);
			obj.transform.position = Vector3.Lerp(Pos1, Pos2, tLerpVal);
			yield return new WaitForSeconds(tStepDuration);
		}
		
		obj.transform.position = Pos2;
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
