/*
 * Explodes when damaged, when its character controller hits a layer-8 object, or on collision with
 * a Projectile-tagged object. It then spawns the explosion prefab at its position, stops child
 * particle emission and destroys itself.
 */
using System;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class WalkingBombController : MonoBehaviour
{
	public GameObject explosion;

	public void ApplyDamage(object damage)
	{
		Explode();
	}

	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (!(hit.gameObject.layer == 8))
			return;
		Explode();
	}
	         
	public void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Projectile")
			Explode();
	}
	 
	public void Explode()
	{
		Instantiate(explosion, transform.position, Quaternion.identity);
		Kill();
	}

	public void Kill()
	{
		ParticleEmitter particleEmitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		if (particleEmitter)
			particleEmitter.emit = false;
		Destroy(gameObject);
	}
}
