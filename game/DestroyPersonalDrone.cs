/*
 * Applies radial damage and then force around this object's position once when it starts, then
 * emits particles for half a second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DestroyPersonalDrone : MonoBehaviour
{
	public float explosionRadius = 5.0f;
	public float explosionPower = 10000.0f;
	public float explosionDamage = 100.0f;
	public float explosionTimeout = 2.0f;
	
	//Apply damage to all objects withen the radius
	public IEnumerator Start () 
	{
		var explosionPosition = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		
		foreach (Collider hit in colliders) 
		{
			Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance( closestPoint, explosionPosition );
			// Damage falls off linearly with distance to the collider's nearest bounds point: with
			// radius 5 and damage 100, a point 2.5 away gives (1 - 0.5) * 100 = 50, truncated to
			// an int; at or beyond the radius it is 0.
			float dmg = 1.0f - Mathf.Clamp01(distance/explosionRadius);
			dmg = dmg*explosionDamage;
			hit.SendMessageUpwards("ApplyDamage", (int)dmg, SendMessageOptions.DontRequireReceiver);
		}
		
		colliders = Physics.OverlapSphere (explosionPosition, explosionRadius);
		
		foreach (Collider hit in colliders) 
		{
			if (hit.rigidbody)
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
		}
		
		//Show explosion particles for a given time limit
		if (particleEmitter) 
		{
			particleEmitter.emit = true;
			yield return new WaitForSeconds (0.5f);
			particleEmitter.emit = false;
		}
	}
}
