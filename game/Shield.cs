/*
 * Raises and lowers a shield by scaling it between zero and its starting size in steps rescheduled
 * every 0.025 s, playing the "mirror" clip forward to raise and backward to lower. The turnOn and
 * turnOff flags allow one transition at a time, and NoShooting, returned by isShieldUp, is set
 * when a raise begins and cleared once the shield is fully down.
 */
using UnityEngine;

[System.Serializable]	
public class Shield : MonoBehaviour
{
	public float speed = 1f;

	Vector3 startScale = Vector3.zero;
	
	float curTime;
	
	bool turnOn;
    bool turnOff;
	
	bool NoShooting;
	
	Animation mainAnimation;
	
	public void Start()
	{
		startScale = transform.localScale;
		transform.localScale = Vector3.zero;
		collider.isTrigger = true;
		// The clip is read from the object three levels up, so the shield must sit that deep under
		// the animated object.
		mainAnimation = transform.parent.parent.parent.animation;
	}
	
	public void ActivateShield()
	{
	if (turnOff || turnOn) return;

		if (transform.localScale == startScale)
		{
			curTime = mainAnimation["mirror"].length;
			TurnOffShield();
		}
		else 
		{
			curTime = mainAnimation["mirror"].length;
			TurnOnShield();
		}
	}
	
	public void SwitchWeapon()
	{
		if (turnOn)
		{
			CancelInvoke("TurnOnShield");
			turnOn = false;
		}
		// Already lowered: nothing to shrink, but a pending raise was still cancelled above and
		// shooting is allowed again.
		if (transform.localScale == Vector3.zero)
		{
			NoShooting = false;
			return;
		}
			
		collider.isTrigger = true;		
		turnOff = true;
		curTime = mainAnimation["mirror"].length;
		TurnOffShield();
	}
	
	public void TurnOnShield()
	{
		if (turnOff) return;

		if (turnOn)
		{
			mainAnimation["mirror"].speed = 1;
			mainAnimation.CrossFade("mirror");			
			curTime -= Time.deltaTime * speed;
			// Lerp clamps its factor to 0..1, and length minus curTime is the summed
			// deltaTime*speed, so full size comes after one unit of scaled time, e.g. 50 frames of
			// 0.02 s at speed 1.
			transform.localScale = Vector3.Lerp(Vector3.zero, startScale, mainAnimation["mirror"].length - curTime);
			
			if (transform.localScale == startScale)
			{
				turnOn = false;
				// Only a fully raised shield becomes solid; it stays a trigger while growing or
				// shrinking.
				collider.isTrigger = false;		
			}
			else Invoke("TurnOnShield", 0.025f);
		}
		else
		{
			if (transform.localScale == startScale) return;
			
			NoShooting = true;
			turnOn = true;
			curTime = mainAnimation["mirror"].length;
			Invoke("TurnOnShield", 0.025f);
		}
	}
	
	public void TurnOffShield()
	{
		if (turnOn) return;

		if (turnOff)
		{			
			curTime -= Time.deltaTime * speed;
			transform.localScale = Vector3.Lerp(startScale, Vector3.zero, mainAnimation["mirror"].length - curTime);
			
			if (transform.localScale == Vector3.zero)
			{
				mainAnimation.Stop("mirror");	
				NoShooting = false;				
				turnOff = false;
			}
			else
			{
				mainAnimation["mirror"].speed = -1;
				Invoke("TurnOffShield", 0.025f);
			}
		}
		else
		{
			if (transform.localScale == Vector3.zero) mainAnimation.Stop("mirror");
			else
			{
				collider.isTrigger = true;
				turnOff = true;
				curTime = mainAnimation["mirror"].length;
				mainAnimation["mirror"].speed = -1;
				Invoke("TurnOffShield", 0.025f);
			}
		}
	}
	
	public bool isShieldUp()
	{
		return NoShooting;
	}
}
