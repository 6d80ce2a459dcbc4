/*
 * Decides when an enemy dies and what follows. ApplyDamage and projectile collisions both lead to
 * Kill. Kill honors the invincibility flags, opens doors found above the enemy, starts an
 * explosion, broadcasts Dead through the parent, moves the object to the origin and plays its
 * audio. respawn restores a living enemy to its respawn point and resets the path of the first
 * movement script found.
 */
using UnityEngine;


[System.Serializable]
public class EnemyHealthController : MonoBehaviour {
	
	public bool isInvincible = false;
	public bool isKilledByMissle = false;
	public bool dead = false;
	private int wasHitByMissle = 0;
	public JiveExplosion jiveHitExpScript;
	
	private Vector3 respawnPoint;
	private EnemyDoor[] enemyDoor;
	
	private EnemyWander EnemyWanderScript;
	private EnemyAiPatrol EnemyPatrolScript;
	private EnemyAiBall EnemyBallScript;

	public void Start () {
		// Doors are gathered from three levels up, so the object needs that many ancestors.
		enemyDoor = transform.parent.parent.parent.gameObject.GetComponentsInChildren<EnemyDoor>();
		
		respawnPoint = transform.position;
		
		EnemyWanderScript = gameObject.GetComponent<EnemyWander>();
		EnemyPatrolScript = gameObject.GetComponent<EnemyAiPatrol>();
		EnemyBallScript = gameObject.GetComponent<EnemyAiBall>();
	}
	
	
	
	public void ApplyDamage (int damage) {
		// The damage value is only stored for missile-killable enemies, and Kill requires it to
		// equal 42.
		if(isKilledByMissle) wasHitByMissle = damage;
		Kill();
	}
	
	public void OnCollisionEnter (Collision collision) {
		if(collision.gameObject.tag == "Projectile") {
			Kill();
		}
	}
	
	public void Kill () {
		
		// Repeat kills of a dead enemy do nothing.
		if(dead) {
		} else {
			
			if(isKilledByMissle) {						//was this enemy killed by a missle
				if(wasHitByMissle != 42) {				//did the missle have our key
					return;								// no...we're invincible
				}
			} else {
				if(isInvincible) {
					return;
				}
			}
			
			
			dead = true;
			
			if(enemyDoor != null) {
				for(int i = 0; i < enemyDoor.Length; i++)
					enemyDoor[i].OpenDoor();
			}
			
			jiveHitExpScript.StartExplosion(this.gameObject.transform.position);
			// The message reaches the parent and all of its descendants.
			gameObject.transform.parent.gameObject.BroadcastMessage("Dead");
			gameObject.transform.position = Vector3.zero;
			
				audio.Play();
		}
	}
	
	public void respawn () {
		
		
		// Only the first non-null script among wander, patrol and ball gets resetPath.
		if(!dead){
			transform.position = respawnPoint;
			if(EnemyWanderScript != null)
				EnemyWanderScript.resetPath();
			else 
				if(EnemyPatrolScript != null)
					EnemyPatrolScript.resetPath();
				else
					if(EnemyBallScript != null)
						EnemyBallScript.resetPath();
		}
	}
	
	public void setRespawnPoint (Vector3 position) {
		respawnPoint = position;
	}
	
	
	
}
