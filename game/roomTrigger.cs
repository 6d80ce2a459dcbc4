/*
 * Switches a room on and off as the player enters and leaves, and runs its tutorial pages. Entry
 * broadcasts TurnOn to the parent and its children, registers the room with the player's
 * FrobotMoveController and enables the door triggers. Leaving reverses this after half a second
 * unless the player returns first. StartTutorial and EndTutorial walk tutorialData one entry at a
 * time, keeping enemies paused until the last entry ends.
 */
using UnityEngine;

[System.Serializable]
public class TutorialInfo{
	public int tutorialNum;
	public int imageIndex;
	public bool isIcon;
	public int[] iconNum;
	public Vector2[] iconPos;
}

[System.Serializable]
public class roomTrigger : MonoBehaviour {
	public TutorialInfo[] tutorialData;
	public bool isTutorial = false;
	public bool forcePosition = false;
	public int curTutorial = 0;
	public int curImage = 0; 
	public cameraTransition[] doorTriggers; 

	private bool firstTime = true;
	private Game game;
	private InGameMenus tutorialScript;
	private FrobotMoveController moveScript;
	
	private Rocket[] projArray;

	public void Start () {
		game = (Game)GameObject.Find("Game").GetComponent(typeof(Game));
		tutorialScript = (InGameMenus)GameObject.Find("InGameMenus").GetComponent(typeof(InGameMenus));
		moveScript = (FrobotMoveController)GameObject.FindWithTag("Player").GetComponent(typeof(FrobotMoveController));
		
		int index = 0;
		// Only rockets present when Start runs are cached; a Projectile-tagged object without a
		// Rocket leaves a null entry, which CheckForProjectiles skips.
		GameObject[] objects = GameObject.FindGameObjectsWithTag("Projectile");
		projArray = new Rocket[objects.Length];
		
		foreach (GameObject thisObject in objects)
		{
			projArray[index] = (Rocket)thisObject.GetComponent(typeof(Rocket));
			index++;
		}
		
		
		index = 0;
		for (index = 0; index < doorTriggers.Length; index++)
		{
			doorTriggers[index].enabled = false;
		}
		
	}


	public void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player"))
		{
			 // A turn-off still pending from leaving a moment ago is cancelled.
			 CancelInvoke("SendMessageTurnOff");
			 transform.parent.gameObject.BroadcastMessage("TurnOn", null, SendMessageOptions.DontRequireReceiver);
			 moveScript.SetRoom(gameObject);
			 for (int index = 0; index < doorTriggers.Length; index++)
			{
				doorTriggers[index].enabled = true;
			}
		
		}
	}
	
	public void BeginEnterRoomTutorial()
	{
		// Only the first call on a tutorial room shows pages; later calls, or non-tutorial rooms,
		// set curTutorial past the end and end the player's tutorial at once.
		if (isTutorial && firstTime)
		{
		 	firstTime = false;
			StartTutorial();
		}
		else
		{
			curTutorial = tutorialData.Length;
			moveScript.EndTutorial();
		}
	}


	public void OnTriggerExit(Collider other) {
		if (other.CompareTag("Player")) Invoke("SendMessageTurnOff", .5f);
		
	}
	
	public void SendMessageTurnOff()
	{
		 transform.parent.gameObject.BroadcastMessage("TurnOff", null, SendMessageOptions.DontRequireReceiver);
		 for (int index = 0; index < doorTriggers.Length; index++)
			{
				doorTriggers[index].enabled = false;
			}
	}
	
	public void StartTutorial()
	{
		game.pauseEnemy(true);
		if (isTutorial && tutorialData != null)
		{
			// curTutorial must index an existing entry, so tutorialData needs at least one element
			// here.
			tutorialScript.StartTutorial(isTutorial, 
											tutorialData[curTutorial].tutorialNum, 
											tutorialData[curTutorial].imageIndex, 
											tutorialData[curTutorial].isIcon, 
											tutorialData[curTutorial].iconNum, 
											tutorialData[curTutorial].iconPos,
											forcePosition);
		}
		else 
			tutorialScript.StartTutorial(isTutorial, 0, 0, false, null, null, forcePosition);
	}
	
	public void EndTutorial()
	{
		if (isTutorial)
		{
			// With three entries, calls after entries 0 and 1 show 1 and 2; the call after 2
			// reaches 3, unpauses enemies and resets both counters.
			curTutorial++;
			curImage++;
			if (curTutorial < tutorialData.Length)
				StartTutorial();
			else
			{
				game.pauseEnemy(false);
				curTutorial = 0;
				curImage = 0;
				tutorialScript.EndTutorial();
			}
		
		}
		else
		{
			game.pauseEnemy(false);
			curTutorial = 0;
			curImage = 0;
			tutorialScript.EndTutorial();
		}
	
	}
	
	public void getActiveRockets()
	{
	}
	
	public Transform CheckForProjectiles(Transform testTransform)
	{
		RaycastHit hit;
		int layerMask = 1 << 8;
		if (projArray == null) return null;
		
		foreach (Rocket rocketTest in projArray)
		{
			if (rocketTest == null) continue;
			if (rocketTest.velocity == Vector3.zero) continue;
			
			// The ray starts 0.2 times the velocity ahead of the rocket and hits layer 8 only;
			// just the first hit counts, so another layer-8 object in front hides testTransform.
			if (Physics.Raycast(rocketTest.transform.position + (rocketTest.velocity * .2f), rocketTest.velocity, out hit, Mathf.Infinity, layerMask))
			{ 
				if(hit.transform == testTransform)
				{
					return rocketTest.transform;
				}
			}
		}
		
		return null;
		
	}

	public void Main()
	{
	}
}
