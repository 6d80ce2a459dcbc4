/*
 * Fires pooled Mine objects from the grandparent's position and detonates mines already placed.
 * Start caches each mine's Mine component, which FireAlt and SwitchWeapon then query. Only a fire
 * after reloadTime has passed detonates mines and restarts the reload timer.
 */
using UnityEngine;

[System.Serializable]
public class GrenadeLauncher : MonoBehaviour
{
	public float reloadTime = 0.5f;
	
	public Mine[] grenadeArray;
	private int curGrenade = 0;
	private Mine[] grenadeScript;
	private bool grenadeFound = false;
	
	private float lastShot = -10;
	
	
	public void Start ()
	{
		grenadeScript = new Mine[grenadeArray.Length];
		
		for( var i = 0; i < grenadeArray.Length; i++ )
		{
			grenadeScript[i] = grenadeArray[i].GetComponent<Mine>();
		}
	}
	
	public void FireAlt()
	{
		grenadeFound = false;
		// Once reloaded, every ready mine before the first exploding or held one is detonated, and
		// a held mine, else that one, is then fired.
		if( Time.time > reloadTime + lastShot )
		{	
			for( curGrenade = 0; curGrenade < grenadeArray.Length; curGrenade++ )
			{
				if(grenadeScript[curGrenade].isReadyToExplode())
				{
					grenadeScript[curGrenade].Explode();
				}
				else if(grenadeScript[curGrenade].isExploding())
				{
					grenadeFound = true;
					break;
				}
				else if(grenadeScript[curGrenade].isHeld())
				{
					grenadeFound = true;
					break;
				}
			}
			
			if(grenadeFound == false )
				return;
			// This loop has no break, so the last held mine wins: if mines 1 and 3 are held, mine
			// 3 is fired.
			for( var i = 0; i < grenadeArray.Length; i++ )
				if(grenadeScript[i].isHeld())
					curGrenade = i;
			
				grenadeScript[curGrenade].setOwner(transform.parent.parent.gameObject);
				grenadeScript[curGrenade].FireMine(transform.parent.parent.position, Quaternion.identity );
				
				lastShot = Time.time;
		}
		else
		{
			
			// Before reloadTime has passed, no mines detonate and lastShot is not updated, so only
			// the first held mine is launched.
			for( curGrenade = 0; curGrenade < grenadeArray.Length; curGrenade++ )
			{
				if(grenadeScript[curGrenade].isHeld())
				{
					grenadeFound = true;
					break;
				}
			}
			if(grenadeFound == false )
				return;
			grenadeScript[curGrenade].setOwner(transform.parent.parent.gameObject);
			grenadeScript[curGrenade].FireMine(transform.parent.parent.position, Quaternion.identity );
				
		}
	}
	
	public void SwitchWeapon()
	{
		// Mines that are still exploding are left alone; every other mine is told to switch
		// weapon.
		for( curGrenade = 0; curGrenade < grenadeArray.Length; curGrenade++ )
		{
			if( grenadeScript[curGrenade].isExploding() == false )
			{
				grenadeScript[curGrenade].SwitchWeapon();	
			}
		}
	}
}
