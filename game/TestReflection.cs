/*
 * Each frame casts a ray from the mount0 node along its up axis and draws the ray and up to two
 * bounces as scene-view debug lines. Start looks up the rotation and mount0 child nodes, and
 * Update then calls SetReflection, which reads mount0Node.
 */
using System;
using UnityEngine;


[Serializable]
public class TestReflection : MonoBehaviour
{
	private Transform rotationNode;
	private Transform mount0Node;

	public void Start()
	{
		rotationNode = transform.Find("base01/start01/all/rotation");
		if (!rotationNode)
			Debug.LogError("No rotationNode in GameObject", this);
		mount0Node = transform.Find("base01/start01/all/rotation/mount0");
		if (!mount0Node)
				Debug.LogError("No mount0Node in GameObject", this);
	}

	/// <summary>
	/// Draws up to three ray segments, green, yellow, red, each bouncing off the surface hit,
	/// limited to 20 units each.
	/// </summary>
	public void SetReflection()
	{
		RaycastHit hit = default(RaycastHit);
		Vector3 point = default(Vector3);
		float angle = default(float);
		Vector3 dir = default(Vector3);
		Vector3 newDir = default(Vector3);
		// A segment is drawn only when its ray hits something within 20 units, so a miss ends the
		// chain without drawing that segment.
		if (Physics.Raycast(mount0Node.position, mount0Node.up, out hit, 20f))
		{
			Debug.DrawRay(mount0Node.position, mount0Node.up * hit.distance, Color.green);
			point = hit.point;
			angle = Vector3.Dot(-mount0Node.up, hit.normal);
			// Reflection r = d - 2(d·n)n, written as d + 2(-d·n)n.
			angle *= 2;
			dir = (hit.normal * angle);
			dir = (mount0Node.up + dir);
			if (Physics.Raycast(point, dir, out hit, 20f))
			{
				// Reflecting a unit vector about a unit normal keeps it unit length, so dir times
				// hit.distance ends exactly at the hit point.
				Debug.DrawRay(point, dir * hit.distance, Color.yellow);
				point = hit.point;
				angle = Vector3.Dot(-dir, hit.normal);
				angle *= 2;
				newDir = (hit.normal * angle);
				newDir = (dir + newDir);
				if (Physics.Raycast(point, newDir, out hit, 20f))
					Debug.DrawRay(point, newDir * hit.distance, Color.red);
			}
		}
	}

	public void Update()
	{
		SetReflection();
	}
}
