using System;
using UnityEngine;

[System.Serializable]
public class RocketExplosion : MonoBehaviour
{
	public AudioClip soundFX;
	public bool turnedOn = true;
	
	private particleEffectManager particleManager;
	private Vector3 startPos;
	private bool isOwnerDead = false;
	
	public void Start()
	{
		startPos = transform.position;
		
		particleManager = (particleEffectManager) this.GetComponent(typeof(particleEffectManager));
	}
	
	
	public void StartExplosion(Vector3 pos)
	{
		transform.position = pos;
		
		particleManager.StartEffect();
		
		audio.PlayOneShot(soundFX);
		
		// Particles are stopped once the effect's own length has passed; an earlier run's pending
		// stop is cancelled so it doesn't end this one.
		CancelInvoke("StopExplosion");
		Invoke("StopExplosion", particleManager.EffectLength());
		
	} // StartExplosion
	
	
	public void StopExplosion()
	{
		// Called early from TurnOff too, so the pending call is cleared to avoid a second
		// EndEffect.
		CancelInvoke("StopExplosion");
		
		particleManager.EndEffect();
	} // StopExplosion
	
	
	public void Dead() // must be called when the rockets owner is disabled
	{
		isOwnerDead = true;
	} // Dead() 
	
	
	public void TurnOn()
	{
		if(turnedOn == false)
		{
			if(isOwnerDead == false)
			{
	            turnedOn = true;
			}
		}
	} // TurnOn()
		
		
	public void TurnOff()
	{
		if(turnedOn == true)
		{		
		    turnedOn = false;
			
			CancelInvoke("StopExplosion");
			
			particleManager.EndEffect();
		}
	} // TurnOff()
	
	
	public void Main() {}
}
