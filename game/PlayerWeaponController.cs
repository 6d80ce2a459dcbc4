/*
 * Routes the player's fire input. The main RocketLauncher fires through its own coroutine, while
 * the selected alternate weapon receives FireAlt by message, but only if it is unlocked.
 * altWeapons and altWeaponUnlocked are parallel arrays by index. Switching weapons sends
 * SwitchWeapon to the old weapon and reports the new index to the GUI chosen in Start: the
 * single-player GUI, or the multiplayer GUI per player.
 */
using UnityEngine;

public class PlayerWeaponController : MonoBehaviour {
    public RocketLauncher mainWeapon;
	public GameObject[] altWeapons;
	public bool[] altWeaponUnlocked;
	private int selectedAltWeapon = 0;
	private InGameMenus weaponGui;
    private LocalizationMultiPlayer multiPlayerWeaponGui;
    private bool isMultiPlayer = false;
    private int playerID = 0;

	/// <summary>
	/// Without InGameMenus in the scene this is treated as multiplayer, and LocalizationMultiPlayer
	/// must then exist or the next GetComponent call throws; the player number comes from the name
	/// "MultiPlayerFrobot0".."3", as MultiPlayerGame finds the players.
	/// </summary>
	public void Start () {
		GameObject guiObject = GameObject.Find("InGameMenus");
        if(guiObject != null){
            weaponGui = (InGameMenus)guiObject.GetComponent(typeof(InGameMenus));
            if(weaponGui == null){Debug.LogError("weaponGui == null");}
        } else{            
            guiObject = GameObject.Find("LocalizationMultiPlayer");
            multiPlayerWeaponGui = (LocalizationMultiPlayer)guiObject.GetComponent("LocalizationMultiPlayer");  
            isMultiPlayer = true;          
            playerID = int.Parse(gameObject.name.Substring("MultiPlayerFrobot".Length));
            if(multiPlayerWeaponGui == null){Debug.LogError("multiPlayerWeaponGui == null");}            
        }
		// selectedAltWeapon is already 0, so this call returns false without updating the GUI.
		SelectWeapon(0);
	}
	
	public void Fire () {
        // The coroutine runs on mainWeapon, so it is tied to that launcher's object.
        mainWeapon.StartCoroutine(mainWeapon.Fire());	
	}
	
	public void FireAlt(){
		if(!altWeaponUnlocked[selectedAltWeapon]){return;}
		altWeapons[selectedAltWeapon].SendMessage("FireAlt");
		
	}
	
	public void SetWeaponUnlocked(int index){
		altWeaponUnlocked[index] = true;
	}
	
	public void SetWeaponLocked(int index){
		altWeaponUnlocked[index] = false;
	}
	
	public bool SelectNext(){
		int i = this.selectedAltWeapon + 1;
		// The search walks forward and wraps, and the wrap step only resets i. Example: with 3
		// weapons, 1 selected and only 0 also unlocked, the search tries 2 and fails, wraps to 0,
		// and succeeds there. If no other weapon is unlocked, the search returns to 1 and gives
		// false.
		while(i != this.selectedAltWeapon){
			if(i > this.altWeapons.Length - 1){
				i = 0;
			} else {
				if(this.SelectWeapon(i)){
					return true;
				}
				i++;
			}
		}
		return false;
	}
	
	public bool SelectPrev(){
		int i = this.selectedAltWeapon - 1;
		// This mirrors SelectNext, walking backward and wrapping from -1 to the last index.
		while(i != this.selectedAltWeapon){
			if(i < 0){
				i = this.altWeapons.Length - 1;
			} else {
				if(this.SelectWeapon(i)){
					return true;
				}
				i--;
			}
		}
		return false;		
	}
	
	public bool SelectWeapon(int index){
		// The index must be within both arrays. Choosing the weapon that is already selected
		// returns false, which keeps the wrap-around loops from stopping on it.
		if(!altWeaponUnlocked[index] || index == selectedAltWeapon){return false;}
		
		altWeapons[selectedAltWeapon].SendMessage("SwitchWeapon");
		selectedAltWeapon = index;		
        if(this.isMultiPlayer){            
            multiPlayerWeaponGui.SetWeapon(playerID, selectedAltWeapon);
        } else{
		    weaponGui.SetWeapon(selectedAltWeapon);
        }

		return true;			
	}
}
