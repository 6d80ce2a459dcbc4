using UnityEngine;

public class killzoneMP : MonoBehaviour {

//----------------------------------------------------
//	RESPAWN ZONE (MULTIPLAYER)
//	Respawns players and boxes that pass through this volume
//----------------------------------------------------

	void OnTriggerEnter(Collider other) {
		// Both components are looked up for every entry, but each is only used when its tag
		// matches.
		MultiPlayerHealthController player = other.gameObject.GetComponent<MultiPlayerHealthController>();
		BoxHealthController box = other.gameObject.GetComponent<BoxHealthController>();
		// Player and box checks are independent, so an object with both tags would be respawned
		// twice.
		if (other.CompareTag ("Player")) player.StartCoroutine(player.respawn());
		if (other.CompareTag ("Carryable")) box.StartCoroutine(box.respawn());
	}
}
