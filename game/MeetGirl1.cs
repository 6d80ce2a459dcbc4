/*
 * Runs a sequence of tutorial steps from tutorialData while enemies are paused. StartTutorial
 * shows the current entry through InGameMenus, and EndTutorial either shows the next entry or
 * unpauses enemies, resets the counters and closes the tutorial. Start must run first to find the
 * objects these calls use.
 */
using UnityEngine;

[System.Serializable]
public class MeetGirl1 : MonoBehaviour {
	
	public GameObject frobotMoveSpot1;
	public GameObject frobotMoveSpot2;
	public TutorialInfo[] tutorialData;
	
	private bool forcePosition;
	private int curTutorial;
	private int curImage;
	private FrobotMoveController moveController;
    private Game game;
	private InGameMenus tutorialScript;
	
	public MeetGirl1 () {
		forcePosition = false;
		curTutorial = 0;
		curImage = 0;
	}
	
	public void Start () {
		GameObject player = GameObject.FindWithTag("Player");
		moveController = (FrobotMoveController) player.GetComponent(typeof(FrobotMoveController));
		if (moveController == null && Debug.isDebugBuild) Debug.LogError("moveController was not found", this);
		tutorialScript = (InGameMenus) GameObject.Find("InGameMenus").GetComponent(typeof(InGameMenus));
        game = (Game) GameObject.Find("Game").GetComponent(typeof(Game));
    }
	
	public void TurnOn () {
		moveController.StartFindGirl1(frobotMoveSpot1.transform.position, frobotMoveSpot2.transform.position);
	}
	
	public void StartTutorial () {
        game.pauseEnemy(true);
		// Needs tutorialData to hold an entry at curTutorial.
		tutorialScript.StartMeetGirl1(true, tutorialData[curTutorial].tutorialNum, tutorialData[curTutorial].imageIndex, tutorialData[curTutorial].isIcon, tutorialData[curTutorial].iconNum, tutorialData[curTutorial].iconPos, forcePosition);
	}
	
	/// <summary>
	/// With three entries, the first two calls show steps two and three and return true; the third
	/// resets and returns false.
	/// </summary>
	public bool EndTutorial () {
		curTutorial++;
		curImage++;
		if (curTutorial < tutorialData.Length) {
			StartTutorial();
		} else {
            game.pauseEnemy(false);

			curTutorial = 0;
			curImage = 0;
			
			tutorialScript.EndTutorial();
			return false;			
		}
		return true;
	}
	
	public void Main () {
	}
}
