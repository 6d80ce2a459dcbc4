using UnityEngine;

/*
platform mover controls all the moving elements in the game.
this includes physical elements like doors and keys.

class contains checks to ensure that pauses of the game controls
platform pauses. also contains booleans to determine when platforms
should be mobile.
*/

[System.Serializable]
public class PlatformMover : MonoBehaviour
{
	// targets that platform moves to and from 
	// pausetime is the wait in between moving to a the next target
	public GameObject 	targetA;
	public GameObject	targetB;
	public float        speed       =  0.5f;
	public float		pauseTime	=  0;
	public float		duration	=  0.025f;
	public bool			startOn		= false;
	
	// the game object!
	private Game game = null;
	
	// start position
	private float weight = 0;
	private SuperUberMoveScript moveScript;
	
	public void Start()
	{
		//initializes move vars
		this.moveScript = new SuperUberMoveScript();
		// This flips curTime from 1 to 0, so the first move starts at targetA.
		this.moveScript.ResetTime();
		
		//initializes game object for platform pauses
		game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
		// The first step runs one frame-time later, and each step then schedules the next.
		if (startOn)
			Invoke("MovePlatform", Time.deltaTime);
	}
	
	// turns on and off programmable platforms
	public void TurnOn(){
		CancelInvoke("MovePlatform");
		Invoke("MovePlatform", Time.deltaTime);
	}
	
	public void TurnOff(){
		// Cancelling the pending step ends the self-rescheduling chain.
		CancelInvoke("MovePlatform");
	}
	
	public bool MovePlatform()
	{
		//move objects back and forth between targets
		if (game.isEnemyPaused())
		{	// waits while the game is paused
			Invoke("MovePlatform", Time.deltaTime);
			return false;
		}
		else
		{
			GameObject oldTargetA = null;
			
			//changes the move objects if reaches one target
			if ( this.moveScript.MoveUpdate(this.transform, targetA.transform.position, targetB.transform.position, speed))
			{
				oldTargetA = targetA;
				targetA = targetB;
				targetB = oldTargetA;
				this.moveScript.ResetTime();
			}
			
			// TurnOn cancels this pending step before it starts its own, so only one chain runs.
			Invoke("MovePlatform", Time.deltaTime);
		}
		return false;
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"

}
