/*
 * Resets or damages whatever enters this trigger, picking one action by the first matching test:
 * Player respawns, then key objects, Carryable boxes, and Mines taking one damage.
 */
using UnityEngine;

public class killzone : MonoBehaviour {

//----------------------------------------------------
//	RESPAWN ZONE
//	Respawns player if it passes through this volume
//----------------------------------------------------

	void OnTriggerEnter(Collider other) {
		// This is looked up for every object but used only when the object is not tagged Player.
		KeyHealthController key = other.gameObject.GetComponent<KeyHealthController>();
		if (other.CompareTag ("Player")) {
			PlayerHealthController player = other.gameObject.GetComponent<PlayerHealthController>();
			player.StartCoroutine(player.respawn());
		} else if (key) {
			key.respawn();
		}else if(other.CompareTag("Carryable")){
			BoxHealthController box = other.gameObject.GetComponent<BoxHealthController>();
			box.StartCoroutine(box.respawn());
		}else if(other.CompareTag("Mine")){
			Mine mine = other.gameObject.GetComponent<Mine>();
			mine.ApplyDamage(1);
		}
	}
}
