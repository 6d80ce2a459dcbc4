/*
 * Fires pooled Rocket objects from mount points found under the grandparent transform. Awake
 * caches each rocket's Rocket component and the mount transforms, so it must run before any firing
 * call. FireAlt, run as a coroutine, launches the first free rocket from mount0, and waits for an
 * animation first when the owner is a player. FireMultiShot launches up to five free rockets at
 * once, one per mount. Each launch makes the rocket ignore the owner's collider, and JamGun and
 * UnJamGun set the ceaseFire flag that FireAlt checks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AltRocketLauncher : MonoBehaviour
{
	/// <summary>
	/// Every rocket gets this value through SetSpeed, and it is the Y of the launch vector, so -6
	/// gives (0, -6, 0) in mount space, pointing down the mount's local Y axis.
	/// </summary>
	public float initialSpeed = -6;
	public float reloadTime = 0.2f;
	public int MaxShots = 5;
	public int ammoCount = 100;
	public bool ceaseFire = false;
	
	/// <summary>
	/// Rockets in this pool are reused; one counts as free to fire while its isDead() returns true.
	/// </summary>
	public Rocket[] rocketArray;
	public TYPE myType;
	
	private float lastShot = -10;
	
	private Transform muzzleTransform;
	private Collider parentCollider;
	private int curRocket = 0;
	
	private Rocket[] rocketScript;
	private bool rocketFound = false;
	
	private Animation rocketAnimation;
	
	private Transform muzzle1Trans;
	private Transform muzzle2Trans;
	private Transform muzzle3Trans;
	private Transform muzzle4Trans;

	
	public void Awake ()
	{
		// Two hierarchy layouts are supported, controller/rotation and rotation/turret; the second
		// path is tried only when the first finds nothing.
		muzzleTransform = transform.parent.parent.Find("controller/rotation/mount0");		
		if( muzzleTransform == null )
			muzzleTransform = transform.parent.parent.Find("rotation/turret/mount0");	
			
		// Fired rockets ignore collisions with this collider and are also handed it through
		// setResetCollider.
		parentCollider = transform.parent.parent.collider;
		rocketScript = new Rocket[rocketArray.Length];
		
		for( var i = 0; i < rocketArray.Length; i++ )
		{		
			rocketScript[i] = rocketArray[i].GetComponent<Rocket>();
			rocketScript[i].SetSpeed(initialSpeed);
		}
		
		rocketAnimation = transform.parent.parent.gameObject.animation;
		muzzle1Trans = transform.parent.parent.Find("controller/rotation/mount1");
		muzzle2Trans = transform.parent.parent.Find("controller/rotation/mount2");
		muzzle3Trans = transform.parent.parent.Find("controller/rotation/mount3");
		muzzle4Trans = transform.parent.parent.Find("controller/rotation/mount4");
		if( muzzle1Trans == null ) muzzle1Trans = transform.parent.parent.Find("rotation/turret/mount1");
		if( muzzle2Trans == null ) muzzle2Trans = transform.parent.parent.Find("rotation/turret/mount2");
		if( muzzle3Trans == null ) muzzle3Trans = transform.parent.parent.Find("rotation/turret/mount3");
		if( muzzle4Trans == null ) muzzle4Trans = transform.parent.parent.Find("rotation/turret/mount4");
	}
	
	public IEnumerator FireAlt()
	{
		rocketFound = false;
		// A local, so a SwitchWeapon, FireMultiShot or FireAlt during the wait below can't move it.
		int curRocket = 0;
		
		// ceaseFire only blocks players; other types fire even while it is set.
		if(ceaseFire == false || myType != TYPE.PLAYER)
		{
			print("FireAlt");
			// After the break curRocket holds the first free rocket. If no rocket is dead,
			// nothing fires.
			for( curRocket = 0; curRocket < rocketArray.Length; curRocket++ )
			{
				if( rocketScript[curRocket].isDead() == true )
				{
					rocketFound = true;
					break;
				}
			}
		
			if(rocketFound == true)
			{
				if(myType == TYPE.PLAYER)
				{
					// For a player, the missile or disco-ball animation starts and the launch
					// waits 0.3 s behind it.
					if( rocketArray[curRocket].isMissle )
					{
						rocketAnimation.Play("studmissle");
						yield return new WaitForSeconds(0.3f);
					}
					else
					{
						 rocketAnimation.Play("discoball");
						 yield return new WaitForSeconds(0.3f);
					}
				}
			
				Physics.IgnoreCollision(rocketArray[curRocket].collider, parentCollider);
		
				print("Fire Rocket");
				// TransformDirection turns the local launch vector into world space without
				// scaling it, and the rocket starts at mount0's position.
				rocketScript[curRocket].LaunchRocket(muzzleTransform.TransformDirection(new Vector3(0, initialSpeed, 0)), muzzleTransform.position);
				rocketScript[curRocket].setResetCollider(parentCollider);
				lastShot = Time.time;
			}
		}
	}
	
	public void FireMultiShot()
	{ 
		if(muzzle1Trans == null) print("muzzle1Trans");
		if(muzzle2Trans == null) print("muzzle2Trans");
		if(muzzle3Trans == null) print("muzzle3Trans");
		if(muzzle4Trans == null) print("muzzle4Trans");
			
		
		// mountIndex counts launches in this call and picks the mount: 0 uses mount0, and 1 to 4
		// use mount1 to mount4.
		var mountIndex=0;
		Transform mount = null;
		print("FireMultiShot");
	
		for( curRocket = 0; curRocket < rocketArray.Length; curRocket++ )
			{
				
				if( rocketScript[curRocket].isDead() == true )
				{
					print("FOUND ROCKET");
					Physics.IgnoreCollision(rocketArray[curRocket].collider, parentCollider);
				
				if(mountIndex==0){
					print("0");
					mount=muzzleTransform;
					}
				else if(mountIndex==1){
					print("1");
					mount=muzzle1Trans;}
				else if(mountIndex==2){
					print("2");
					mount=muzzle2Trans;
					}
				else if(mountIndex==3){
				print("3");
				mount=muzzle3Trans;
				}
				else if(mountIndex==4){
				print("4");
				mount=muzzle4Trans;
				}
				rocketScript[curRocket].LaunchRocket(mount.TransformDirection(new Vector3(0, initialSpeed, 0)), mount.position);
				rocketScript[curRocket].setResetCollider(parentCollider);
				mountIndex++;
				print(mountIndex);
				// With eight free rockets only the first five fire; with two, only mount0 and
				// mount1 are used.
				if(mountIndex>=5)break;
				}
				
			}
			
			
			
			
		lastShot = Time.time;	
	}
	
	public void JamGun()
	{
		if(!ceaseFire)
			ceaseFire = true;	
	}
	
	public void UnJamGun()
	{
		if(ceaseFire == true)
			ceaseFire = false;	
	}
	
	public void SwitchWeapon()
	{
		// Only rockets still in use, not free ones, are told to switch weapon.
		for( curRocket = 0; curRocket < rocketArray.Length; curRocket++ )
		{
			if( rocketScript[curRocket].isDead() == false )
			{
				rocketScript[curRocket].SwitchWeapon();	
			}
		}
	}
}
