/*
 * Forwards alternate fire and weapon switching to the assigned Shield component.
 */
using UnityEngine;

[System.Serializable]
public class ShieldLauncher : MonoBehaviour
{
	public Shield ShieldScript = null;
	
	public void FireAlt()
	{
		ShieldScript.ActivateShield();	
	}

	public void SwitchWeapon()
	{
		ShieldScript.SwitchWeapon();	
	}
}
