/*
 * Sets up a cutscene enemy. Awake finds nodes under controller/rotation, and Start makes the
 * shooting clip play once on layer 1 and stops playback. AttackPlayer broadcasts FireAlt to this
 * object and its children.
 */
using UnityEngine;

[System.Serializable]
public class CutsceneEnemy : MonoBehaviour {
	
	private Transform mount0Node;
	private Transform rotationNode;
	
	private float curAngle;

	public void Awake(){
		mount0Node = transform.Find("controller/rotation/mount0");
		if(!mount0Node && Debug.isDebugBuild)
			Debug.LogError ("No mount0Node in GameObject", this);
		
		rotationNode = transform.Find("controller/rotation");
		if(!rotationNode && Debug.isDebugBuild)
			Debug.LogError ("No rotationNode in GameObject", this);
		
	}
	
	public void Start () {
		animation.wrapMode = WrapMode.Once;
		animation["shooting"].wrapMode = WrapMode.Once;
		animation["shooting"].layer = 1;

		animation.Stop();
	}
	
	public void AttackPlayer(){
			BroadcastMessage("FireAlt");
	}
	
	public void LateUpdate () {
		// Set in LateUpdate, after animation has been applied, so this yaw replaces any animated
		// rotation of the node every frame.
		rotationNode.eulerAngles = new Vector3(-90.0f, curAngle, 0.0f);
	}
}
