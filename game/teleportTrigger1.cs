/*
 * Moves any collider entering this trigger to destination's x and z while keeping its own height;
 * the player and other objects are handled alike.
 */
using UnityEngine;

[System.Serializable]
public class teleportTrigger1 : MonoBehaviour {
	public Transform destination;
	
	

	public void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player"))
		{
			float x = destination.transform.position.x;
			Vector3 v = other.transform.position;
			// An object at (3, 1, 4) with destination at (10, 0, -2) ends at (10, 1, -2).
			v.x = x;
			other.transform.position= v;
			float z = destination.transform.position.z;
			Vector3 w = other.transform.position;
			w.z = z;
			other.transform.position= w;
		}
		else
		{
			float x = destination.transform.position.x;
			Vector3 v = other.transform.position;
			v.x = x;
			other.transform.position= v;
			float z = destination.transform.position.z;
			Vector3 w = other.transform.position;
			w.z = z;
			other.transform.position= w;
		}

	}

	public void Main()
	{
	}
}
