/*
 * Fires rockets from a fixed pool. Awake finds the muzzle under the owner's transform, caches each
 * pooled Rocket and gives it the launcher's speed, and the Fire coroutine picks the first idle
 * rocket and launches it from the muzzle. The curRocket field carries the chosen index from Fire
 * into fireRocket, and isFireing blocks new shots while a coroutine waits out its animation or
 * reload. JamGun and UnJamGun toggle ceaseFire, which Fire checks before doing anything.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RocketLauncher : MonoBehaviour
{
	public float initialSpeed = 5;
	public float reloadTime = 0.15f;
	public int MaxShots = 5;
	public int ammoCount = 20;
	public bool ceaseFire = false;
	public Rocket[] rocketArray;
	public bool isWanderer = false; // if we use the spinning anim when firing
	
	private Transform muzzleTransform;
	private Collider parentCollider;
	private int curRocket = 0;
	private Rocket[] rocketScript;
	private bool rocketFound = false;
	private Animation bulletAnimation;
	private bool isFireing = false; // for wanderers
	
	// Use this for initialization
	public void Awake()
	{
		// The paths are tried in order, and the first one found becomes the muzzle.
		muzzleTransform = transform.parent.parent.Find("base01/start01/all/rotation/mount0");
		
		if(muzzleTransform == null)
		{
			muzzleTransform = transform.parent.parent.Find("controller/rotation/mount0");
		
			if(muzzleTransform == null)
				muzzleTransform = transform.parent.parent.Find("rotation/turret/mount0");
		}
		bulletAnimation = transform.parent.parent.gameObject.animation;
		parentCollider = transform.parent.parent.collider;
		
		rocketScript = new Rocket[rocketArray.Length];
		
		for(int i = 0; i < rocketArray.Length; i++)
		{
			rocketScript[i] = (Rocket) rocketArray[i].GetComponent(typeof(Rocket));
			rocketScript[i].SetSpeed(initialSpeed);
		}
		
	} // Awake
	
	
	public IEnumerator Fire() // must be IEnumerator for corutine
	{		
		rocketFound = false;
		
		if(!isFireing && ceaseFire == false)
		{
			// If no rocket is idle, the loop runs to the end, rocketFound stays false and nothing
			// fires.
			for(curRocket = 0; curRocket < rocketArray.Length; curRocket++)
			{	
				if(rocketScript[curRocket].isDead() == true)
				{
					rocketFound = true;
					break;
				}
			} // find the first rocket that can be launched
	
			if(rocketFound == true)
			{
				if(transform.parent.parent.tag == "Player")
				{
					bulletAnimation.Play("bullet");  
					isFireing = true;				
					
					fireRocket();
					yield return new WaitForSeconds(bulletAnimation["bullet"].length);
					
					isFireing = false;
				}
				else
				{
					if(isWanderer == true)
					{
						bulletAnimation.CrossFade("shooting");
						isFireing = true;
						
						// Wanderers fire halfway through the shooting animation and then return to
						// the idle clip.
						yield return new WaitForSeconds(bulletAnimation["shooting"].length/2);  
						
						fireRocket();
		
						isFireing = false;
						bulletAnimation.Play("Take 001");
					}
					else
					{
						isFireing = true;
						
						fireRocket();
						yield return new WaitForSeconds(reloadTime);
						
						isFireing = false;
					}
				}
			} // launch rocket
		} // check to see if we are ready to fire
	} // Fire
	
	public void fireRocket()
	{
		// The owner's collider is ignored so the new rocket doesn't hit it at the muzzle;
		// setResetCollider restores the collision after the rocket's collisionDelay.
		Physics.IgnoreCollision(rocketArray[curRocket].collider, parentCollider, true);
		// Velocity is initialSpeed along the muzzle's local up axis, turned into world space; with
		// speed 5 that is (0,5,0) in muzzle space.
		rocketScript[curRocket].LaunchRocket(muzzleTransform.TransformDirection(new Vector3(0,initialSpeed,0)),
			muzzleTransform.position);
		rocketScript[curRocket].setResetCollider(parentCollider);
	}
		
	public void JamGun()
	{
		if(ceaseFire == false) ceaseFire = true;
	} // JamGun
	
	public void UnJamGun()
	{
		if(ceaseFire == true) ceaseFire = false;
	} // UnJamGun 
	
	public void Main() {}
}
