/*
 * Runs a set of timed sub-effects, each an Animation, a redBall or a particle emitter, polling
 * every 0.025 s from StartEffect until effectLength has passed, then stopping them all in
 * EndEffect. Each entry starts once its timeDelay has passed and stops after its own length; an
 * effectLength of -1 runs without end and leaves started entries running.
 */
using UnityEngine;

[System.Serializable]
public class Effects
{ 
	public GameObject effect;
	public float timeDelay;		
	public redBall ballScript;
	public float length;
	public Animation effectAnimation;		
	
	public float timeStarted;
	public bool isStarted;		
}	

[System.Serializable]
public class particleEffectManager : MonoBehaviour
{
	public float effectLength = 0;	
	public Effects[] effects;
		
	private float startTime = 0;
	private float endTime = 0;	
	private Vector3 startPosition;
	
	public void StartEffect()
	{
		CancelInvoke("UpdateEffect");
		for (int i = 0; i < effects.Length; i++) effects[i].isStarted = false;
		startTime = Time.time;					
		endTime = startTime + effectLength;				
		startPosition = transform.position;
		Invoke("UpdateEffect", 0.025f);
	}
	
	public void EndEffect()
	{
		CancelInvoke("UpdateEffect");
		for (int i = 0; i < effects.Length; i++)
		{
			if (effects[i].effectAnimation) effects[i].effectAnimation.Stop();			
			else if (effects[i].ballScript) effects[i].ballScript.EndEffect();			
			else 
			{
				// Entries with a particle emitter also move this object back to where StartEffect
				// found it.
				transform.position = startPosition;
				effects[i].effect.particleEmitter.emit = false;
			}
		}
	}
	
	public void UpdateEffect()
	{		
		bool emit  = true;
	
		if (endTime > Time.time || effectLength == -1)
		{
			for (int i = 0; i < effects.Length; i++)
			{
				if (!effects[i].isStarted)
				{
					// With effectLength 2, timeDelay 0.5 and length 1, an entry starts on the
					// first poll past 0.5 s, stops after about 1.5 s, and the whole effect ends at
					// 2 s.
					if (startTime + effects[i].timeDelay < Time.time)
					{
						if (effects[i].effectAnimation) effects[i].effectAnimation.Play();
						else if (effects[i].ballScript)
						{
							effects[i].ballScript.StartEffect();
							effects[i].isStarted = true;
							effects[i].timeStarted = Time.time;
						}
						else
						{
							// An emitter that is already emitting is left as it is and is not
							// marked started.
							if (!effects[i].effect.particleEmitter.emit)
							{
								effects[i].isStarted = true;
								effects[i].effect.particleEmitter.emit = true;		
								effects[i].timeStarted = Time.time;				
							}
						}
					}
				}
				else 
				{
					if (effects[i].timeStarted + effects[i].length < Time.time)
					{
						if (effectLength == -1) continue;
						if (effects[i].effectAnimation) effects[i].effectAnimation.Stop();
						else if (effects[i].ballScript) effects[i].ballScript.EndEffect();
						else if (effects[i].effect.particleEmitter.emit == emit)
							effects[i].effect.particleEmitter.emit = false;							
					}
				}
			}
			Invoke("UpdateEffect", 0.025f);		
		}
		else EndEffect();
	}
	
	public float EffectLength()
	{
		return effectLength;	
	}
}
