/*
 * Finds the enemy AI script on its GameObject, switches it off at start, and later wakes or puts
 * it to sleep on request. Start has to run before TurnOn or TurnOff, because both act through the
 * field that Start filled. Before Start, or when none of the seven scripts is present, every field
 * is null and both calls do nothing. TurnOn leaves the script running only when its LocalTurnOn
 * returns true. TurnOff calls LocalTurnOff and then disables the script, whether or not the enemy
 * is dead.
 */
using UnityEngine;



[System.Serializable]
public class EnemyDisableControler : MonoBehaviour {
	
	private EnemyAiBall ballScript;
	private EnemyAiGaurd gaurdScript;
	private EnemyAiGaurdMissile gaurdMissileScript;
	private EnemyAiPatrol patrolScript;
	private EnemyWander wanderScript;
	private Brobot bossScript;
	private EnemyAiPatrolMissile patrolMissileScript;
	
	
	/// <summary>
	/// Only the first AI script found, in this fixed order, is disabled and remembered. The rest
	/// stay null.
	/// </summary>
	public void Start () {
		ballScript = gameObject.GetComponent<EnemyAiBall>();
		if(ballScript != null) {
			ballScript.enabled = false;
		} else {
			
			gaurdScript = gameObject.GetComponent<EnemyAiGaurd>();
			if(gaurdScript != null) {
				gaurdScript.enabled = false;
			} else {
				
				patrolScript = gameObject.GetComponent<EnemyAiPatrol>();
				if(patrolScript != null) {
					patrolScript.enabled = false;
				} else {
				
					wanderScript = gameObject.GetComponent<EnemyWander>();
					if(wanderScript != null) {
						wanderScript.enabled = false;
					} else {
				
						gaurdMissileScript = gameObject.GetComponent<EnemyAiGaurdMissile>();
						if(gaurdMissileScript != null) {
							gaurdMissileScript.enabled = false;
						} else {
							
							bossScript = gameObject.GetComponent<Brobot>();
							if(bossScript != null) {
								bossScript.enabled = false;
							} else {
								
								// EnemyAiPatrolMissile is checked last. If the GameObject also
								// carries any script earlier in this chain, this one is never
								// disabled or stored, so it keeps running outside TurnOn and
								// TurnOff.
								patrolMissileScript = gameObject.GetComponent<EnemyAiPatrolMissile>();
								if(patrolMissileScript != null) {
									patrolMissileScript.enabled = false;
								}
							}
						}			
					}
				}
			}
		}
	}


	/// <summary>
	/// TurnOn and TurnOff act on whichever single script Start kept.
	/// </summary>
	public void TurnOn () {
		if(ballScript != null) {
			// The script is enabled before LocalTurnOn and disabled again when that returns false,
			// as it does for a dead enemy.
			ballScript.enabled = true;
			if(!ballScript.LocalTurnOn()) //if still dead...
				ballScript.enabled = false; //back to sleep...zzzz
		
		} else if(gaurdScript != null) {
			gaurdScript.enabled = true;
			if(!gaurdScript.LocalTurnOn())
				gaurdScript.enabled = false;
		
		} else if(patrolScript != null) {
			patrolScript.enabled = true;
			if(!patrolScript.LocalTurnOn())
				patrolScript.enabled = false;
				
		} else if(wanderScript != null) {
			wanderScript.enabled = true;
			if(!wanderScript.LocalTurnOn())
				wanderScript.enabled = false;
				
		} else if(gaurdMissileScript != null) {
			gaurdMissileScript.enabled = true;
			if(!gaurdMissileScript.LocalTurnOn())
				gaurdMissileScript.enabled = false;
				
		} else if(bossScript != null) {
			bossScript.enabled = true;
			if(!bossScript.LocalTurnOn())
				bossScript.enabled = false;
				
		} else if(patrolMissileScript != null) {
			// For EnemyAiPatrolMissile, LocalTurnOn moves the enemy back to the position it had in
			// its own Start and picks the nearest waypoint again, so each wake restarts the patrol
			// from there.
			patrolMissileScript.enabled = true;
			if(!patrolMissileScript.LocalTurnOn())
				patrolMissileScript.enabled = false;
		}
	}
	
	public void TurnOff () {
		// LocalTurnOff hides the renderers before the script stops updating.
		if(ballScript != null) {
			ballScript.LocalTurnOff();
			ballScript.enabled = false;
		} else if(gaurdScript != null) {
			gaurdScript.LocalTurnOff();
			gaurdScript.enabled = false;
		
		} else if(patrolScript != null) {
			patrolScript.LocalTurnOff();
			patrolScript.enabled = false;
		} else if(wanderScript != null) {
			wanderScript.LocalTurnOff();
			wanderScript.enabled = false;
			
		} else if(gaurdMissileScript != null) {
			gaurdMissileScript.LocalTurnOff();
			gaurdMissileScript.enabled = false;
	
		} else if(bossScript != null) {
			bossScript.LocalTurnOff();
			bossScript.enabled = false;
		} else if(patrolMissileScript != null) {
			// EnemyAiPatrolMissile.LocalTurnOff only hides its renderers and leaves isDead and
			// position unchanged, so a later TurnOn still finds a dead enemy dead.
			patrolMissileScript.LocalTurnOff();
			patrolMissileScript.enabled = false;
		}
	}
}
