using UnityEngine;

/* OLD KEY HEALTH CONTROLLER.
RESPAWNS THE KEY WHEN IT TAKES DAMAGE.*/

[System.Serializable]
public class KeyHealthController : MonoBehaviour
{	
	//stores key's respawn info
	private Vector3		respawnPoint;
	private Quaternion	respawnRotation;
	
	// grabs the respawn points from scene
	public void Start()
	{
		// The key's position and rotation at scene start become its respawn pose.
		respawnPoint = transform.position;
		respawnRotation = transform.rotation;
	}
	
	// called by various attacks and by enemy attacks agains the key
	public void ApplyDamage(int damage)
	{
		// Any damage at all sends the key back; the amount is ignored.
		respawn();
	}
	
	// allows for respawning the key to certain points.
	public void respawn()
	{
		// Objects left Untagged are never moved back.
		if (this.tag == "Untagged") return;	// some safety code
		// Velocity is cleared so the key doesn't keep flying after the teleport.
		rigidbody.velocity = Vector3.zero;
		transform.position = respawnPoint;
		transform.rotation = respawnRotation;
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
}
