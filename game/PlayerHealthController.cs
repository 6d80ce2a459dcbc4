/*
 * Handles a single-player death and respawn. Start locates the game, camera, doors, effect
 * scripts, renderers and spawn objects, records the placed position as the respawn point, then
 * moves the player to the spawn spot. A projectile hit or ApplyDamage starts respawn, which costs
 * a life, resets the doors, clears mines and rockets, hides the player and plays an explosion
 * where it died. After set delays, Respawn plays a second effect at the respawn point and shows
 * the player there. JamGun and UnJamGun toggle emission on the effects array, and those effects'
 * renderers are also hidden while the player is dead.
 */
using System.Collections;
using UnityEngine;

public class PlayerHealthController : MonoBehaviour
{
	public float duration1 = 0.7f;	
	public float spawnWaitTime = 2;
	
	public GameObject doors;
	public GameObject Explosion;
	public GameObject Respwan;

	public float delayRespawnEffect = 2;
	public float delayRespawnFrobot = 2;
	
	public AudioClip soundFX;
	public ParticleEmitter[] effects;

	private GameObject targetCam;
	private Vector3 cameraOrigin;
	private Vector3 cameraOriginRot;
	
	private Vector3 respawnPoint;
	private ResetDoors resetDoorsScript;
	
	private float tSteps = 0.0f;
	private float tStepDuration = 0.0f;
	private float tStepSize = 0.0f;

    /// <summary>
    /// Shared loop counter, reused by Start, respawn and Respawn instead of a local variable.
    /// </summary>
    private int index = 0;
	private float tLerpVal = 0.0f;

	
	private Game game;
	private FrobotMoveController moveController;
	
	private bool isDead = false;
	
	private JiveExplosion ExplosionScript;
	private JiveExplosion RespawnScript;

	private GameObject SpawnPlat;
	private GameObject SpawnLoc;

	private SkinnedMeshRenderer skinRender;
	private MeshRenderer meshRender;
	
	/// <summary>
	/// Set by JamGun and cleared by UnJamGun; while it is set, respawn hides the effect renderers
	/// and Respawn shows them again.
	/// </summary>
	private bool ceaseFire = false;
	
	public void  Start (){
		game = (Game)(GameObject.Find("Game").GetComponent(typeof(Game)));
		moveController = (FrobotMoveController)(gameObject.GetComponent(typeof(FrobotMoveController)));
		if (moveController == null)
		{
			Debug.LogError("moveController was not found",this);
		}
		if (!game)
		{
			Debug.LogError("Game was not found",this);
		}
		
		
		
		
		
		// targetCam is only assigned here, so this lookup runs on start; the cached camera pose is
		// refreshed again in setRespawnPoint.
		if (!targetCam)
		{
			targetCam = GameObject.FindWithTag("MainCamera");
			if (!targetCam)
			{
				Debug.LogError("No MainCamera in Scene",this);
			}
			else
			{
				cameraOrigin = targetCam.transform.position;
				cameraOriginRot = targetCam.transform.eulerAngles;
			}
		}
		
		
		if (!doors)
		{
			doors = GameObject.Find("Rooms");
		}
		if(!doors)
		{
			Debug.LogError("No Doors in Scene",this);
		}
		resetDoorsScript = (ResetDoors)(doors.GetComponent(typeof(ResetDoors)));
		if (resetDoorsScript == null)
		{
			Debug.LogError("No ResetDoors script in Doors",this);
		}
		ExplosionScript = (JiveExplosion)(Explosion.GetComponent(typeof(JiveExplosion)));
		if (ExplosionScript == null)
		{
	   		Debug.LogError("ExplosionScript == null",this);
		}
		
		RespawnScript = (JiveExplosion)(Respwan.GetComponent(typeof(JiveExplosion)));
		if (RespawnScript == null)
		{
	   		Debug.LogError("RespawnScript == null",this);
		}

		skinRender = (SkinnedMeshRenderer)(GetComponentInChildren(typeof(SkinnedMeshRenderer)));
		if (skinRender == null)
		{
	   		Debug.LogError("skinRender == null",this);
		}

		meshRender = (MeshRenderer)(GetComponentInChildren(typeof(MeshRenderer)));
		if (meshRender == null)
		{
	   		Debug.LogError("meshRender == null",this);
		}


		SpawnPlat = GameObject.Find("SpawnPlatform");
		SpawnLoc = GameObject.Find("SpawnSpot");
		
		// Records the position the player was placed at before it is moved to the spawn spot
		// below, so respawns return here rather than to SpawnSpot.
		setRespawnPoint();
		
		// Moves the spawn platform under the player on x and z, keeping its height.
		Vector3 spawnPlatPosition = SpawnPlat.transform.position;
		spawnPlatPosition.x = transform.position.x;
		SpawnPlat.transform.position = spawnPlatPosition;
		spawnPlatPosition = SpawnPlat.transform.position;
		spawnPlatPosition.z = transform.position.z;
		SpawnPlat.transform.position = spawnPlatPosition;
		
		transform.position = SpawnLoc.transform.position;
	
	    // Particles start off; only JamGun turns emission on.
	    index = 0;
	    while (index < effects.Length)
		{
			effects[index].emit = false;
			index++;
		}
	}
	
	public void  ApplyDamage ( int damage  ){
		StartCoroutine( respawn() );
	}
	
	public void  OnCollisionEnter ( Collision collision  ){
			if(collision.gameObject.tag == "Projectile")
			{
				StartCoroutine ( respawn() );
			}
	}
	
	/// <summary>
	/// True from the start of a respawn until control returns, about delayRespawnEffect plus
	/// delayRespawnFrobot seconds later.
	/// </summary>
	public bool  IAmRespawning (){
		return isDead;
	}

	public IEnumerator respawn (){
		
		// TOP of Respawn
		Vector3 originalSpot = transform.position;
		
			// Ignores hits while already respawning or while the move controller reports that the
			// player is leaving the level.
			if (isDead == false && !moveController.IAmExitingLevel())
			{

				moveController.DropCarried(false);
				
				
				isDead = true;
				audio.PlayOneShot(soundFX);
				moveController.toggleControl(false);
				game.LoseLife();
				resetDoorsScript.resetDoors();
				
				// deactivate mines and projectiles
				GameObject[] mineObjects = GameObject.FindGameObjectsWithTag("Mine");
				GameObject[] projectileObjects  = GameObject.FindGameObjectsWithTag("Projectile");
				GameObject[] enemyObjects = GameObject.FindGameObjectsWithTag("Enemy");
				Mine mineScript = null;
				
				
				
				// Mines already exploding are left alone; all others are killed so that none stay
				// live through the respawn.
				foreach (GameObject mineObject in mineObjects)
				{
					if (mineObject)
					{
					mineScript = (Mine)mineObject.GetComponent(typeof(Mine));
					if (mineScript != null)
						if(!mineScript.isExploding())
							mineScript.Kill();
					}
				}
				
				
				Rocket rocketScript = null;
				foreach (GameObject projectileObject in projectileObjects)
				{
					rocketScript = (Rocket)projectileObject.GetComponent(typeof(Rocket));
					if (rocketScript != null)
						rocketScript.Kill();
				}	
				
				
				
				

				// hide the guy
				skinRender.enabled = false;
				meshRender.enabled = false;
				
				if (ceaseFire)
				{
			        ParticleRenderer pRenderer = null;				
					index = 0;
					while (index < effects.Length)
					{
						pRenderer = (ParticleRenderer)effects[index].GetComponent(typeof(ParticleRenderer));
						pRenderer.enabled = false;
						index++;
					}
				}
				
				
				Vector3 platPosition = SpawnPlat.transform.position;
				platPosition.x = transform.position.x;
				SpawnPlat.transform.position = platPosition;
				platPosition = SpawnPlat.transform.position;
				platPosition.z = transform.position.z;
				SpawnPlat.transform.position = platPosition;
				
				// Lifts the hidden player 20 units above the death spot; the explosion still uses
				// originalSpot, which was captured before the lift.
				Vector3 raisedPosition = transform.position;
				raisedPosition.y = transform.position.y + 20;
				transform.position = raisedPosition;
				
				ExplosionScript.StartExplosion(originalSpot);
				
				// BOTTOM of Respawn
				yield return new WaitForSeconds(delayRespawnEffect); 
				// Respawn is started, not awaited, so its own delayRespawnFrobot wait runs
				// alongside the next one. With both delays at 2, the death explosion plays at 0 s,
				// the respawn effect at 2 s, and the player is placed and given control at about 4
				// s.
				StartCoroutine(Respawn());
				yield return new WaitForSeconds(delayRespawnFrobot); 
				moveController.toggleControl(true);
				isDead = false;
		}
		yield return null;
	}
	
	// for the frobot actual
	public IEnumerator Respawn () {
		// Plays the respawn effect first, so it shows for delayRespawnFrobot seconds before the
		// player appears.
		RespawnScript.StartExplosion(respawnPoint);
		yield return new WaitForSeconds(delayRespawnFrobot); 
	
		transform.position = respawnPoint;
		
		skinRender.enabled = true;
		meshRender.enabled = true;
		
		if (ceaseFire)
		{
		    ParticleRenderer pRenderer = null;
			index = 0;
			while (index < effects.Length)
			{
				pRenderer = (ParticleRenderer)effects[index].GetComponent(typeof(ParticleRenderer));
				pRenderer.enabled = true;
				index++;
			}
		}
				
		yield return null;
	}
	
	/// <summary>
	/// Needs targetCam to have been set by Start; it recaches the camera pose along with the
	/// respawn position.
	/// </summary>
	public void  setRespawnPoint (){
		cameraOrigin = targetCam.transform.position;
		cameraOriginRot = targetCam.transform.eulerAngles;
		respawnPoint = transform.position; 
	}
	

	public void JamGun()
	{
		// The guard makes repeated calls no-ops, so emission is only switched when the state
		// changes.
		if (!ceaseFire)
		{
			ceaseFire = true;
			for (int i=0; i<effects.Length;i++)
			{
				effects[i].emit = true;
			}
		}
	}
	
	public void UnJamGun()
	{
		if (ceaseFire)
		{
			ceaseFire = false;
			for (int i=0; i<effects.Length;i++)
			{
				effects[i].emit = false;	
			}
		}
	}
	
	public void  Main (){
	}
}
