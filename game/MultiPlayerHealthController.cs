/*
 * Tracks one player's lives in a multiplayer round. A projectile collision or any ApplyDamage call
 * starts the respawn coroutine. It counts the death, updates the life HUD through the localization
 * component, and returns the player to the pose that setRespawnPoint captured in Start. The isDead
 * flag blocks further deaths until spawnWaitTime has passed. Once MaxLives deaths are reached, the
 * player is moved to the origin, the game's Dead method is called, and the player's parent object
 * is deactivated.
 */
using System.Collections;
using UnityEngine;

public class MultiPlayerHealthController : MonoBehaviour
{
	public int MaxLives = 20;

	public float spawnWaitTime = 2;

	private Vector3 respawnPoint;
	private Quaternion respawnRotation;

	private MultiPlayerGame game;
	private FrobotMoveController moveController;

	/// <summary>
	/// Counts lives lost, rising from 0 toward MaxLives.
	/// </summary>
	private int livesLost = 0;
	private int curKills = 0;
	
	private GameObject lifeGui;
	
	/// <summary>
	/// True from a death until spawnWaitTime has passed, so hits in that window cost no life.
	/// </summary>
	private bool isDead = false;
	private LocalizationMultiPlayer localization;
	private int playerID = 0;
	
	public void  Start (){
		game = (MultiPlayerGame)(GameObject.Find("MultiPlayerGame").GetComponent(typeof(MultiPlayerGame)));
		if(game == null)
		{
			if(Debug.isDebugBuild)
				 Debug.LogError("game was not found",this);
		}	
		moveController = (FrobotMoveController)(gameObject.GetComponent(typeof(FrobotMoveController)));
		if (moveController == null)
		{
            if(Debug.isDebugBuild)
				Debug.LogError("moveController was not found",this);
		}
		
		localization = (LocalizationMultiPlayer)(GameObject.Find("LocalizationMultiPlayer").GetComponent(typeof(LocalizationMultiPlayer)));
		if (localization == null)
		{
            if(Debug.isDebugBuild)
				Debug.LogError("LocalizationMultiPlayer was not found",this);
		}
		

		// The player number ends the name, as MultiPlayerGame finds "MultiPlayerFrobot0".."3".
		playerID = int.Parse(gameObject.name.Substring("MultiPlayerFrobot".Length));

		// Captures the pose the player starts in, which every later respawn and resetLevel return
		// to.
		setRespawnPoint();
		// The round has no level intro to hand control over: each player has it from the start.
		moveController.toggleControl(true);
	}

	/// <summary>
	/// The damage amount is ignored: any damage costs exactly one life.
	/// </summary>
	public void  ApplyDamage ( int damage  ){
        StartCoroutine( respawn() );
	}
	
	public void  OnCollisionEnter ( Collision collision  ){
        if(collision.gameObject.tag == "Projectile") {
            StartCoroutine ( respawn() );
        }
    }
	

    public IEnumerator respawn() { 
        if (isDead == false)
        {	
      
            isDead = true;
			moveController.toggleControl(false);
			moveController.DropCarried(false);
			// Clamped so livesLost never exceeds MaxLives, e.g. the 20th death with MaxLives 20
			// stays at 20.
			livesLost = livesLost + 1;
		
		if (livesLost >= MaxLives)
			 livesLost = MaxLives;
		// Shows the lives remaining, e.g. with MaxLives 20 the third death shows 17.
		localization.SetLifeHud(playerID, MaxLives - livesLost);

    			gameObject.transform.position = respawnPoint;
			gameObject.transform.rotation = respawnRotation;
		
			
				
			moveController.toggleControl(true);
			
			
			
			if (livesLost >= MaxLives) {
			
			gameObject.transform.position = new Vector3(0,0,0);
				
				game.Dead ();	
			
			
	        gameObject.transform.parent.gameObject.SetActiveRecursively(false);
			}

            yield return new WaitForSeconds(spawnWaitTime); 
            isDead = false;
        }
       yield return null;
    }
	
	/// <summary>
	/// Restores the full life count and the start pose; the HUD is not updated here.
	/// </summary>
	public void  resetLevel (){
		livesLost = 0;
		gameObject.transform.position = respawnPoint;
		gameObject.transform.rotation = respawnRotation;
		}
	
	
	public void  setRespawnPoint (){
		respawnPoint = gameObject.transform.position;
		respawnRotation = gameObject.transform.rotation;
	}




	public void  Main (){
	}







}
