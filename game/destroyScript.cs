/*
 * Destroys its GameObject when it takes damage of 1 or more. Any child particle emitter is stopped
 * first.
 */
using System;
using UnityEngine;

[Serializable]
public class destroyScript : MonoBehaviour
{

	public string colliderTag1 = "Mine";
	public string colliderTag2 = "Mine";

    public object damage;

	public GameObject debris1;
	public GameObject debris2;
	public GameObject debris3;
	public GameObject debris4;
	public GameObject debris5;
	public GameObject debris6;

    public void ApplyDamage(int damage)
    {
        if (damage >= 1)
        {
            Kill();
        }
    }

    public void Kill()
	{
		ParticleEmitter particles = (ParticleEmitter)gameObject.GetComponentInChildren(typeof(ParticleEmitter));
		if(particles) particles.emit = false;
		// Children are detached so the Destroy below does not remove them with this object.
		transform.DetachChildren();
		Destroy(gameObject);
	}
}
