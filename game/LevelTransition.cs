/*
 * When the player enters this trigger, the frobot's FrobotMoveController starts the level exit
 * toward the position of PlatformCentre.
 */
using UnityEngine;

public class LevelTransition : MonoBehaviour {

	private GameObject moveToObject;
	
	private FrobotMoveController moveController;
	
	public void Start () {	
		// If no object is named frobot, GetComponent throws here before the debug-build check
		// below can log anything.
		this.moveController = (FrobotMoveController)GameObject.Find("frobot").GetComponent(typeof(FrobotMoveController));
		if(!this.moveController && Debug.isDebugBuild) {
			Debug.LogError("moveController was not found", this);
		}
		
		this.moveToObject = GameObject.Find("PlatformCentre");
		if(!this.moveToObject && Debug.isDebugBuild) {
			Debug.LogError("moveToObject was not found", this);		
		}
	}
	
	
	public void OnTriggerEnter(Collider other) { 
		if(other.gameObject.tag == "Player") {
			moveController.StartExitLevel(this.moveToObject.transform.position);
		}        
	}
}
