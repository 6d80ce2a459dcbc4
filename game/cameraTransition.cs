/*
 * Runs a room-entry transition when a controllable player enters this trigger. It removes mines
 * and projectiles, pauses enemies, takes away player control, and then moves the camera and the
 * player by fixed offsets. Each move calls itself again through Invoke until its
 * SuperUberMoveScript reports arrival. When the camera arrives, enemies respawn and unpause, the
 * zoom snaps to its final size, and the room tutorial starts. When the player arrives, its respawn
 * point is set. Start must run first to find the Game, the main camera and the player.
 */
using UnityEngine;

[System.Serializable]
public class cameraTransition : MonoBehaviour{

	
	public Vector3 cameraDistance;
	public Vector3 botDistance;
	
	public Vector3 cameraOrigin;
	public Vector3 cameraLoc;
	
	public Vector3 botOrigin;
	public Vector3 botLoc;
	
	public float cameraSpeed = 1;
	public float cameraSize = 6.7f;
	public float zoomFrames = 18;
	
	public float botSpeed = 1;
	
	
	public float controlWaitTime = 15;
	
	public int doorSide = 1;
	
	private GameObject bot;
	private GameObject targetCam;
	
	private bool opening = false;
	
	private SuperUberMoveScript cameraMoveScript;
	private SuperUberMoveScript botMoveScript;
	private FrobotMoveController controlScript;
	private PlayerHealthController healthControl;
	
	private bool controlState;
	
	private Game game;
	
	public void  Start (){
		game = (Game)GameObject.Find("Game").GetComponent("Game");
		targetCam = GameObject.FindWithTag("MainCamera");
		bot = GameObject.FindWithTag("Player");
		controlScript = (FrobotMoveController)bot.GetComponent("FrobotMoveController");
		healthControl = (PlayerHealthController)bot.GetComponent("PlayerHealthController");
		cameraMoveScript = new SuperUberMoveScript();
		botMoveScript = new SuperUberMoveScript();
	}
	
	public void  OnTriggerEnter ( Collider other  ){
		// Origins and targets are recaptured on any entry while the player is controllable, even
		// when the entering collider is not the player.
		if(!controlScript.detectControllable()){
			return;
		}else{
			
			cameraOrigin = targetCam.transform.position;
			cameraLoc = cameraOrigin + cameraDistance;
			
			botOrigin = bot.transform.position;
			botLoc = botOrigin + botDistance;
		
			controlState = controlScript.detectControllable();
			
			if((other.CompareTag("Player")) && (controlState == true)){
				GameObject[] mines;
				GameObject[] rockets;
				Mine thisMine=null;
				Rocket thisRocket=null;
				mines = GameObject.FindGameObjectsWithTag("Mine");
				rockets = GameObject.FindGameObjectsWithTag("Projectile");
				foreach(GameObject mine in mines)
				{
					thisMine = (Mine)mine.GetComponent("Mine");
   					if(thisMine!=null)
						thisMine.Kill();
				}
				
				foreach(GameObject rocket in rockets)
				{
					thisRocket = (Rocket)rocket.GetComponent("Rocket");
   					if(thisRocket!=null)
						thisRocket.Kill();
				}
				game.pauseEnemy(true);
				cameraTo();
				// Control is removed before the player starts its scripted move.
				controlScript.toggleControl(false);
				botTo();
			}
		}
	}
	
	/// <summary>
	/// Accepts any convertible value, such as the string "-1" or a boxed int, and stores it as an
	/// int.
	/// </summary>
	public void  toggleDoorSide ( object val  ){ doorSide = System.Convert.ToInt32(val); }
	
	public void moveCamera(){
		bool zooming=false;
		// A false result from MoveUpdate means the camera is still moving, so another step is
		// scheduled one frame's deltaTime later.
		if (!cameraMoveScript.MoveUpdate (targetCam.transform, cameraOrigin, cameraLoc, cameraSpeed))
		{
			zooming=true;
		}
		if (zooming) {
			Invoke("moveCamera",Time.deltaTime);
		    fauxZoom();
		}else{
			GameObject[] enemies;
			EnemyHealthController enemyHealth=null;
			enemies=GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject enemy in enemies)
			{
				enemyHealth = (EnemyHealthController)enemy.GetComponent("EnemyHealthController");
   				if(enemyHealth!=null)
					enemyHealth.respawn();
			}
			game.pauseEnemy(false);
			
			
			// Sets the exact final size, because the eased zoom only approaches it.
			Camera.main.orthographicSize = cameraSize;
			controlScript.StartEnterRoomTutorial();
		}
	}
	
	
	public void cameraTo(){
		CancelInvoke("returnCamera");
		// Resets the move script's timer before the first moveCamera step is scheduled.
		cameraMoveScript.ResetTime();
		Invoke("moveCamera",Time.deltaTime);
		fauxZoom();
	}
	
	/// <summary>
	/// Closes 1/zoomFrames of the remaining gap on each call. For example, from size 5 toward 6.7
	/// with 18 frames, the first step is 1.7/18, about 0.094, and later steps shrink.
	/// </summary>
	public void fauxZoom () {
		float diff;
		diff = cameraSize - Camera.main.orthographicSize;
		Camera.main.orthographicSize += (diff/zoomFrames);
	}
	
	public void moveBot () {
		bool walking=false;
		// A true result means the player arrived, so the respawn point is set there and no further
		// step is scheduled.
		if(botMoveScript.MoveUpdate (bot.transform, botOrigin, botLoc, botSpeed))
			healthControl.setRespawnPoint();
		else
		{
			// Turns the player toward its target on every step while it is still walking.
			controlScript.faceDirection(botLoc);
			walking=true;
		}
		if (walking) Invoke("moveBot",Time.deltaTime);
	}

	public void botTo(){
		CancelInvoke("returnBot");
		botMoveScript.ResetTime();
		Invoke("moveBot",Time.deltaTime);
	}                                           
}
