/*
 * A trigger zone that jams the player's weapons: when a collider tagged Player enters, JamGun is
 * broadcast to the player object found in Start and to its children.
 */
using UnityEngine;

public class CeaseFireScript : MonoBehaviour {
GameObject player;
RocketLauncher gun;
AltRocketLauncher guided;
AltRocketLauncher missile;
PlayerHealthController health;

public void Start () { 
	// Start needs objects tagged Player, Gun, Guided and MissileLauncher in the scene, or the
	// GetComponent call that follows hits a null.
	this.player = GameObject.FindWithTag("Player");
	GameObject gunObj = GameObject.FindWithTag("Gun");
	GameObject guidedObj = GameObject.FindWithTag("Guided");
	GameObject missileObj = GameObject.FindWithTag("MissileLauncher");
	
	this.health = (PlayerHealthController) this.player.GetComponent(typeof (PlayerHealthController));
	this.gun = (RocketLauncher) gunObj.GetComponent(typeof (RocketLauncher));
	this.guided = (AltRocketLauncher) guidedObj.GetComponent(typeof (AltRocketLauncher));
	this.missile = (AltRocketLauncher) missileObj.GetComponent(typeof (AltRocketLauncher));
}
	
public void OnTriggerEnter(Collider other) { 
	if(other.CompareTag("Player")) {
		// DontRequireReceiver lets objects without a JamGun method ignore the message.
		player.BroadcastMessage("JamGun", null, SendMessageOptions.DontRequireReceiver);
	}        
}
}
