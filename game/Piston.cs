/*
 * Damage of 1 or more triggers the particle effect under the parent, hides this object and makes
 * its collider a trigger. The dead flag makes later hits do nothing.
 */
using UnityEngine;

public class Piston : MonoBehaviour {
	private particleEffectManager effect;
	private bool dead = false;
	
	public void Start () {
		this.effect = (particleEffectManager)this.transform.parent.gameObject.GetComponentInChildren(typeof (particleEffectManager));
	}
	
	public void ApplyDamage(int damage) {
		if(damage < 1){return;}
		Kill();
	}
	
	public void Kill() {
		if(dead){return;}
		dead = true;
		this.effect.StartEffect();
		this.renderer.enabled = false;
		this.collider.isTrigger = true;
	}
}
