using UnityEngine;

[System.Serializable]
public class JiveExplosion : MonoBehaviour
{
	public bool turnedOn = true;
	private particleEffectManager particleManager;
	private Vector3 startPos;
	private bool isOwnerDead = false;

	public void Start () 
	{
		startPos = transform.position;
		particleManager = GetComponent<particleEffectManager>();
	}

	public void StartExplosion(Vector3 pos)
	{
		transform.position = pos;
		particleManager.StartEffect();
		// The stop is scheduled for the effect's length after the start; an earlier run's pending
		// stop is cancelled so it doesn't end this one.
		CancelInvoke("StopExplosion");
		Invoke("StopExplosion", particleManager.EffectLength());
	}

	public void StopExplosion()
	{
		// Cancelling the pending stop means a direct call leaves no later second stop.
		CancelInvoke("StopExplosion");
		particleManager.EndEffect();
	}

	public void Dead()
	{
		isOwnerDead = true;
	}

	public void TurnOn()
	{
		// After Dead, TurnOn has no effect.
		if(turnedOn == false && isOwnerDead == false)
			turnedOn = true;
	}

	public void TurnOff()
	{
		if(turnedOn == true)
		{
			turnedOn = false;
			CancelInvoke("StopExplosion");
			particleManager.EndEffect();
		}
	}
}
