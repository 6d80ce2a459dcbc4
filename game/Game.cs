using UnityEngine;

/*

MAIN GAME CLASS. PERFORMS MAIN FUNCTIONALITY
THAT ISNT PLAYER RELATED.

*/

[System.Serializable]
public class Game : MonoBehaviour
{
	// MAXLIVES - how many lives for player
	public int MaxLives = 5;
	
	
	// game pause variable
	public bool pause = false;
	
	// int for level completion
	public int nextLevel = 0;

	// enemy pause boolean
	private bool enemyPaused = false;
	
	// SaveData object; NextLevel saves through it.
	private SaveData saveData;
	
	// current time for current level completion.
	private float curTime = 0;
	
	// current lives that player has lost
	private int curLives		= 0;
	
	// temp gameobject used for temp calculations
	private GameObject tempObj 	= null;

	// lists of all projectiles currently in the level
	private GameObject[] projectiles;
	
	// lists of all mine corpses currently in the level
	private GameObject[] mine;
	
	// lists of all enemies currently in the level
	private GameObject[] enemies;
	
	// player gameObject
	private FrobotMoveController player;

	// ingame menu object for life counter
	private InGameMenus lifeGui;
	
	public void Start()
	{
		//initialize save data object.
		GameObject saveObj = GameObject.Find("SaveGameData");
		// Without a SaveGameData object the level flow falls back to build indices through
		// nextLevel.
		if (saveObj) {
			saveData = (SaveData)saveObj.GetComponent(typeof(SaveData));
		}
		
		// get player.
		GameObject playerObj = GameObject.FindWithTag("Player");
		// This throws if no object is tagged Player or it lacks the controller.
		player = (FrobotMoveController)playerObj.GetComponent(typeof(FrobotMoveController));
		
		// hide the cursor
		if (Application.platform != RuntimePlatform.WiiPlayer) Screen.showCursor = false;
		
		// initializes player controlled lifeHud
		GameObject lifeObj = GameObject.Find("InGameMenus");
		// The multiplayer round has no InGameMenus: it keeps no life GUI.
		if (lifeObj) {
			// The component is looked up by its name as a string, so a renamed class makes this return
			// null.
			lifeGui = (InGameMenus)lifeObj.GetComponent("InGameMenus");
			if (lifeGui == null) Debug.LogError("lifeGui == null");
			else lifeGui.SetLifeHud(MaxLives - curLives);	//set initial life gui if valid
		}
		
		// start level timer
		curTime = 0;
	}
	
	public void Update()
	{
		// update time if necessary
		if (!pause && !enemyPaused)
			curTime += Time.deltaTime;
	}
	
	// pauses game/enemies
	// called from MenuItem when we hit the pause button
	public void PauseGame(bool isPaused)
	{
		// The player, the enemy flag and the life GUI are paused together, so the level timer
		// stops with them.
		player.PauseFrobot(isPaused);	// pauses player
		pauseEnemy(isPaused);			// pauses enemies
		if (lifeGui != null) lifeGui.PauseGame(isPaused);	// pauses life GUI
		
		// pauses time
		if (isPaused) Time.timeScale = 0.0f;
		else Time.timeScale = 1f;
	}
	
	// reloads current level when player dies and still has lives remaining
	public void RestartLevel()
	{	
		// Time scale is reset before loading, otherwise the next scene would start frozen if it
		// was loaded from the pause menu.
		Time.timeScale = 1;
		
		if (saveData) {
			Application.LoadLevel("level" + SaveData.GetLoadLevel());
		} else {
			// nextLevel holds the index of the following level, so the current level is nextLevel
			// minus 1.
			Application.LoadLevel(nextLevel - 1);
		}
		
	}
	
	// changes level back to main menu
	// called by pause menu.
	public void ExitLevel()
	{
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
	
	// accessor functions for enemeyPauser
	public void pauseEnemy(bool isPaused) 	{ enemyPaused = isPaused; }
	public bool isEnemyPaused()				{ return enemyPaused;}
	
	/// <summary>
	/// curLives counts lives lost, not lives left. The HUD shows MaxLives minus curLives, so at 5
	/// max with 2 lost it shows 3.
	/// </summary>
	public void LoseLife()
	{
		// first checks if they have any lives left.
		if (curLives < MaxLives){
			curLives++;
			lifeGui.SetLifeHud(MaxLives - curLives);
			lifeGui.HideHud(false);
		}
		else { // reloads the level
		
			// Once every life is used up the level is reloaded, and curLives is not reset here.
			if (saveData) {
				Application.LoadLevel("level" + SaveData.GetLoadLevel());
			} else {
				Application.LoadLevel(nextLevel - 1);
			}
		}
		
	}
	
	public void NextLevel()
	{
		if (saveData) {
			// The time is kept in whole seconds and is saved before the level counter advances, so
			// it goes to the level that was just finished.
			SaveData.SetLevelTime(SaveData.GetLoadLevel(), (int)curTime);
			SaveData.SetLevelUnlocked(SaveData.GetLoadLevel());
			SaveData.LoadNextLevel();
			saveData.SaveState();
			// Levels 1 to 3 load by name. Once the counter reaches 4 the end menu is shown.
			if (SaveData.GetLoadLevel() < 4)	//important
				Application.LoadLevel("level"+SaveData.GetLoadLevel());	// hardcoded
			else
				Application.LoadLevel("endMenu");
		}
		else
			Application.LoadLevel(nextLevel);
		
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
}
