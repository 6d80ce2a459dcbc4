/*
 * Moves and rotates an object on a timer once TurnOn is called. Each pace shifts it by dist and
 * turns it by rot over duration1 seconds. With goBack set, pace negates dist and rot after
 * starting each move, so successive paces alternate direction. Without goBack, the object keeps
 * travelling the same way.
 */
using UnityEngine;
using System.Collections;

public class paceScript : MonoBehaviour {
	
	public GameObject obj;

	public Vector3 dist;
	public Vector3 rot;

	public float pauseTime = 0f;
	public float duration1 = 1f, duration2 = 2f;
	public bool activated = false, goBack = true;

	private bool opening = false;
	private float tLerpVal = 0, tSteps = 0, tStepDuration = 0, tStepSize = 0; 
	private int index = 0;

	void Start(){
		// With no target assigned, the object this script sits on is the one that moves.
		if (obj == null) { obj = gameObject;}
		activated = false;
	}

	public void TurnOn(){
		// Calls pace every duration2 seconds after pauseTime; duration1 should not exceed
		// duration2 or moves overlap. A chain already running is dropped first, so only one paces.
		CancelInvoke ("pace");
		InvokeRepeating ("pace",pauseTime,duration2);
	}
	
	public void TurnOff(){
		// This stops every pending Invoke on this component, but a move or rotation already
		// started still runs to its end.
		CancelInvoke();
	}
	
	public void pace(){
		// Both coroutines start from the current pose, so each pace is relative to where the last
		// one ended.
		StartCoroutine(moveObject(obj, obj.transform.position, obj.transform.position + dist, duration1));
		StartCoroutine(rotateObject (obj, obj.transform.eulerAngles, obj.transform.eulerAngles + this.rot, duration1));
		if(goBack){
			dist = -dist;
			this.rot = -this.rot;
		}
	
	}

	public IEnumerator moveObject (GameObject obj, Vector3 Pos1, Vector3 Pos2, float tDuration)
	{
		// The step count and index are locals, so the move and rotate coroutines started together
		// by pace keep separate loops.
		float tSteps = Mathf.Ceil(tDuration * 90);
		float tStepDuration = (tDuration / tSteps);
		float tStepSize = (1 / tSteps);
		
		for(int index = 0; index < tSteps; index++) {
			tLerpVal = (index * tStepSize);
			obj.transform.position = Vector3.Lerp(Pos1, Pos2, tLerpVal);
			yield return new WaitForSeconds(tStepDuration);
		}
		
		obj.transform.position = Pos2;
	}

	public IEnumerator rotateObject (GameObject obj, Vector3 Rot1, Vector3 Rot2, float tDuration) {
		float tSteps = Mathf.Ceil(tDuration * 90);
		float tStepDuration = (tDuration / tSteps);
		float tStepSize = (1 / tSteps);
		
		for(int index = 0; index < tSteps; index++) {
			tLerpVal = (index * tStepSize);
			obj.transform.eulerAngles = Vector3.Lerp(Rot1, Rot2, tLerpVal);
			yield return new WaitForSeconds(tStepDuration);
		}
		
		obj.transform.eulerAngles = Rot2;
	}
}
