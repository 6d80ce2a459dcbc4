/*
 * Start collects every cameraTransition under this object, and resetDoors calls toggleDoorSide(1)
 * on each one.
 */
using UnityEngine;

public class ResetDoors : MonoBehaviour {
	private cameraTransition[] doorSideScript;	
	private cameraTransition doorSide;
	
	public void Start () {
		this.doorSideScript = this.GetComponentsInChildren<cameraTransition>();
	}
	
	public void resetDoors () {
		foreach(cameraTransition script in this.doorSideScript){
			script.toggleDoorSide(1);
		}
	}
}
