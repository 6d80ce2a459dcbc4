/*
 * Plays a particle explosion effect at a chosen point and stops it automatically after one effect
 * length. It uses the particleEffectManager on the same object, so Start must run before any other
 * call. TurnOff also ends a running effect, and Dead blocks later TurnOn calls.
 */
using UnityEngine;

[System.Serializable]
public class breakableWallExplosion : MonoBehaviour{

	public bool turnedOn = true;

	private particleEffectManager particleManager;

	private Vector3 startPos;

	private bool isOwnerDead = false;

	public void Start ()
	{
	    startPos = gameObject.transform.position;
		// The manager must sit on this same GameObject, or StartExplosion, StopExplosion and
		// TurnOff will fail.
		particleManager = (particleEffectManager)gameObject.GetComponent(typeof(particleEffectManager));
	}
	
	public void StartExplosion(Vector3 pos)
	{
	    transform.position = pos;
		particleManager.StartEffect();
		// Auto-stop after one effect length; an earlier run's pending stop is cancelled first so
		// it doesn't end this run.
		CancelInvoke("StopExplosion");
		Invoke("StopExplosion", particleManager.EffectLength());
	}
	
	public void StopExplosion()
	{
	    CancelInvoke("StopExplosion");
	    particleManager.EndEffect();
	}

    public void Dead()
    {
        isOwnerDead = true;
    }

	public void TurnOn()
	{
	    // Once Dead has been called, turnedOn can go false but never back to true.
	    if (turnedOn == false && isOwnerDead == false)
	        turnedOn = true;
	}
	
	public void TurnOff()
	{
	    if (turnedOn)
	    {
	        turnedOn = false;
	        // Drops any pending auto-stop so it cannot call EndEffect again later.
	        CancelInvoke("StopExplosion");
	        particleManager.EndEffect();
	    }
	}
}
