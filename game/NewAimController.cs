/*
 * SetAim turns the rotation node's yaw toward a world point measured from mount0, preferring the
 * pelvis mount if present; myAngle keeps the last yaw in degrees.
 */
using System;
using UnityEngine;

[Serializable]
public class NewAimController : MonoBehaviour
{
	public float myAngle = 0f;
	private Transform rotationNode;
	private Transform mount0Node;
	private Vector3 directionVector;

	public void Start()
	{
		rotationNode = transform.Find("controller/rotation");
		if (!rotationNode)
			Debug.LogError("No rotationNode in GameObject", this);
		mount0Node = transform.Find("controller/rotation/pelvis/mount0");
		if (!mount0Node) {
			mount0Node = transform.Find("controller/rotation/mount0");
			if (!mount0Node)
				Debug.LogError("No mount0Node in GameObject", this);
		}
	}

	public void SetAim(Vector3 newTarget)
	{
		directionVector = (newTarget - mount0Node.position);
		// Atan2(x, z) gives yaw from +Z toward +X; a target straight along +X gives 90 degrees.
		myAngle = Mathf.Atan2(directionVector.x, directionVector.z);
		myAngle *= 57.29578f;
		rotationNode.eulerAngles = new Vector3(-90f, myAngle, 0f);
	}
}
