/*
 * Runs once on start: each rigidbody collider within the radius is pushed away from this object's
 * position and sent damage that falls off with distance, then any particle emitter emits for half
 * a second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DestroyDrone : MonoBehaviour
{
	public float explosionRadius = 5.0f; 
	public float explosionPower = 10.0f; 
	public float explosionDamage = 100.0f; 
	public float explosionTime = 1.0f; 

	public IEnumerator Start () 
	{ 
		var explosionPosition = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		float dmg;
		float distance;
		Vector3 closestPoint;
		foreach (Collider hit in colliders) 
		{
			// Only rigidbody colliders are damaged here. Several colliders on one rigidbody each
			// send damage.
			if (hit.rigidbody)
			{
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
				
				// Distance is taken from the rigidbody's bounds, so a body whose bounds contain
				// the centre takes full damage.
				closestPoint = hit.rigidbody.ClosestPointOnBounds(explosionPosition);
				distance = Vector3.Distance( closestPoint, explosionPosition );
				// Example: with radius 5, damage 100 and distance 4, the hit takes 20.
				dmg = 1.0f - Mathf.Clamp01(distance/explosionRadius);
				dmg = dmg*explosionDamage;
				// The damage is truncated to an int, so values below 1 send 0.
				hit.rigidbody.SendMessageUpwards("ApplyDamage", (int)dmg, SendMessageOptions.DontRequireReceiver);
			}	
		}
	 
		if (particleEmitter) 
		{
			particleEmitter.emit = true;
			// Start runs as a coroutine, so this wait doesn't block other updates.
			yield return new WaitForSeconds (0.5f);
			particleEmitter.emit = false;
		}
	}
}
