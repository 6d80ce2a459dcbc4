using System;
using UnityScript.Lang;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class WalkingBombController : MonoBehaviour
{
	public GameObject explosion;

	/// <summary>
	/// Any damage, whatever its value, sets the bomb off.
	/// </summary>
	public void ApplyDamage(System.Object damage)
	{
		WalkingBombController controller = this;
		controller.Explode();
	}

	public void OnControllerColliderHit(ControllerColliderHit hit)
	{
		WalkingBombController controller = this;
		// Only touching layer 8 triggers it.
		if (!(hit.gameObject.layer == 8))
			return;
		controller.Explode();
	}
	         
	public void OnCollisionEnter(Collision collision)
	{
		WalkingBombController controller = this;
		if (collision.gameObject.tag == "Projectile")
			controller.Explode();
	}
	 
	public void Explode()
	{
		WalkingBombController controller = this;
		Instantiate(explosion, transform.position, Quaternion.identity);
		controller.Kill();
	}

	public void Kill()
	{
		// Stops emitting before the object is destroyed.
		ParticleEmitter particleEmitter = (ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter));
		if (particleEmitter)
			particleEmitter.emit = false;
		Destroy(gameObject);
	}
}
