using UnityEngine;

/*
THIS IS THE MAIN GAME CLASS FOR THE MULTIPLAYER MODE

RELOADS LEVEL ONLY WHEN 3 PLAYERS ARE DEAD
*/

[System.Serializable]
public class MultiPlayerGame : MonoBehaviour
{
	
	public int nextLevel = 0;
	
	private GameObject player0 = null;
	private GameObject player1 = null;
	private GameObject player2 = null;
	private GameObject player3 = null;

	private MultiPlayerHealthController 	player0HealthController;
	private MultiPlayerHealthController 	player1HealthController;
	private MultiPlayerHealthController 	player2HealthController;
	private MultiPlayerHealthController 	player3HealthController;
	
	// number of dead players before we reload level
	private int numDead = 0;
	
	public void Start()
	{
		Screen.showCursor = false;
		// gets all the healthcontrollers to count how many players lost
		player0 = GameObject.Find("MultiPlayerFrobot0");
 		// Every player object must exist in the scene, otherwise GetComponent throws here.
 		player0HealthController = (MultiPlayerHealthController)player0.GetComponent(typeof(MultiPlayerHealthController));
		
		player1 = GameObject.Find("MultiPlayerFrobot1");
		player1HealthController = (MultiPlayerHealthController)player1.GetComponent(typeof(MultiPlayerHealthController));
		
		player2 = GameObject.Find("MultiPlayerFrobot2");
		player2HealthController = (MultiPlayerHealthController)player2.GetComponent(typeof(MultiPlayerHealthController));
		
		player3 = GameObject.Find("MultiPlayerFrobot3");
		player3HealthController = (MultiPlayerHealthController)player3.GetComponent(typeof(MultiPlayerHealthController));
	}
	
	// kills the level when 3 players are dead
	public void Dead()
	{
		// Each call counts one death. Calling it twice for the same player counts twice.
		numDead++;
		
		// With four players the round ends when three are down, leaving one survivor.
		if (numDead >= 3){
			
			// get list of all the mines and projectiles
			GameObject[] mines = GameObject.FindGameObjectsWithTag("Mine");
			GameObject[] projectiles = GameObject.FindGameObjectsWithTag("Projectile");
			
			// kills all mines in the level
			for (int i=0; i < mines.Length; i++)
			{
				if (mines[i] != null)
				{
					Mine mine = (Mine)mines[i].GetComponent(typeof(Mine));
					if (mine != null)
					{
						// Mines are killed before the scene load so that their effects stop.
						mine.Kill();
					}
				}
			}

			// destroys projectiles so that their sounds cut.
			Rocket rocket;
			foreach (GameObject proj in projectiles){
				rocket = (Rocket)proj.GetComponent(typeof(Rocket));
				if (rocket != null) rocket.Kill();
			}

			//load next level when players are dead
			nextLevel = Application.loadedLevel + 1;
			// After the last scene in the build the count wraps back to scene 0.
			if (nextLevel >= Application.levelCount) nextLevel = 0;
			
			Application.LoadLevel(nextLevel);
		}
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
	
}
