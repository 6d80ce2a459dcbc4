/*
 * Plays the particle explosion used by mines: StartMineExplosion moves to the given point, starts
 * the effect and sound, deals damage to every collider within explosionRadius, and schedules
 * StopExplosion after the effect's length.
 */
using UnityEngine;

[System.Serializable]
public class MissileExplosion : MonoBehaviour {

	public float explosionRadius = 2.5f;
	public float damage = 42;
	public bool turnedOn = true;

	public AudioClip soundFX;
	
	private particleEffectManager particleManager;

	private Vector3 startPos;
	
	private bool isOwnerDead = false;

	public void Start () {
		startPos = transform.position;
		// Every method except Dead and TurnOn calls into this manager.
		particleManager = (particleEffectManager) GetComponent(typeof(particleEffectManager));
	}

    public void StartMineExplosion (Vector3 pos) {
		transform.position = pos;
		particleManager.StartEffect();
		audio.PlayOneShot(soundFX);
		// The effect is stopped after its own length; an earlier run's pending stop is cancelled.
		CancelInvoke("StopExplosion");
		Invoke("StopExplosion",particleManager.EffectLength());
		//Apply damage to anything in the explosion radius
		
		var hitColliders = Physics.OverlapSphere(pos, explosionRadius);
		
		foreach (var hitCollider in hitColliders) { 
			// A Mine receiving this message explodes too, since its ApplyDamage calls Explode.
			hitCollider.SendMessageUpwards("ApplyDamage", (int)damage, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void StopExplosion(){
    	CancelInvoke("StopExplosion");
		particleManager.EndEffect();
	}

	public void Dead() {
		// Only blocks later TurnOn calls; a running effect keeps playing until its scheduled stop.
		isOwnerDead = true;
	}

	public void TurnOn() {
		if(!turnedOn  && !isOwnerDead)
			turnedOn = true;
	}

	public void TurnOff() {
		if(turnedOn){
			turnedOn = false;
    		// Dropping the pending stop and ending the effect here cuts a running explosion short.
    		CancelInvoke("StopExplosion");
			particleManager.EndEffect();
		}
	}
}
