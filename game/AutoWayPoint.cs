using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One waypoint of the patrol graph. Each waypoint is linked to every other waypoint it can see.
/// </summary>
[System.Serializable]
public class AutoWayPoint : MonoBehaviour
{
	// Waypoints in line of sight of this one, rebuilt by RecalculateConnectedWaypoints.
	public List<AutoWayPoint> connected = new List<AutoWayPoint>();

	public void Start()
	{
		RecalculateConnectedWaypoints();
	}

	/// <summary>The waypoint nearest to pos, or null when the scene has none.</summary>
	public static AutoWayPoint FindClosest(Vector3 pos)
	{
		AutoWayPoint closest = null;
		float closestDistance = Mathf.Infinity;
		foreach (AutoWayPoint cur in FindObjectsOfType(typeof(AutoWayPoint)))
		{
			float distance = Vector3.Distance(cur.transform.position, pos);
			if (distance < closestDistance)
			{
				closestDistance = distance;
				closest = cur;
			}
		}
		return closest;
	}

	public void RecalculateConnectedWaypoints()
	{
		connected = new List<AutoWayPoint>();
		foreach (AutoWayPoint other in FindObjectsOfType(typeof(AutoWayPoint)))
		{
			if (other != this && !Physics.Linecast(transform.position, other.transform.position))
				connected.Add(other);
		}
	}
}
