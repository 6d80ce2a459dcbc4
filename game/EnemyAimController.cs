/*
 * Turns a rotation node so its yaw follows a world point given to SetAim, measured from the mount0
 * child. Start must run first to find both nodes.
 */
using UnityEngine;

[System.Serializable]
public class EnemyAimController : MonoBehaviour {
	
	public float myAngle = 0;	//Rotation angle
	private Transform rotationNode;
	private Transform mount0Node;
	private Vector3 directionVector;
	
	public void Start() {
		
		rotationNode = transform.Find("base01/start01/all/rotation");
			if(!rotationNode)
				Debug.LogError("No rotationNode in GameObject", this);
		
		mount0Node = transform.Find("base01/start01/all/rotation/mount0");
			if(!mount0Node)
				Debug.LogError("No mount0Node in GameObject", this);
			
	}

	public void SetAim (Vector3 newTarget) {
		
		directionVector = newTarget - mount0Node.position;
		myAngle = Mathf.Atan2(directionVector.x, directionVector.z);
		// The 180-degree offset points the node away from the raw heading, e.g. a target along +X
		// gives 270.
		myAngle = myAngle * Mathf.Rad2Deg + 180;
		rotationNode.eulerAngles = new Vector3(-90, myAngle, 0);
		
	}
	
}
