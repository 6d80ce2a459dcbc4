/*
 * Runs a mouse-driven menu as a small state machine keyed by the integer menuState. EnterState
 * picks the background, centres it through offsetX and offsetY, and places that state's buttons
 * relative to those offsets. Update reads input through UpdateCursor, then passes the flipped
 * cursor position and the click flags to the current state's button handler, which may call
 * EnterState again. OnGUI draws the background, the state's labels and buttons, and the cursor
 * last. On the level-select screen the page index picks five levels whose text, times and icons
 * come from SaveData, and choosing an allowed level enters state 5 and schedules LoadLevel.
 */
using System;

[System.Serializable]
public class MainMenus : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Indexed by state in EnterState, which reads entries 0, 2, 3, 4 and 5, so the array needs at
	/// least six textures; entry 1 is never read.
	/// </summary>
	public UnityEngine.Texture2D[] backgroundList;
	
	/// <summary>
	/// EnterState positions three entries, but only entry 0 is drawn and checked for clicks.
	/// </summary>
	public myButton[] mainButtons;
	
	/// <summary>
	/// Entry n selects profile n + 1 in UpdateProfileMenuButtons; all three are drawn and checked.
	/// </summary>
	public myButton[] profileButtons;
	
	/// <summary>
	/// Needs at least 27 entries because EnterState positions indices 0 to 26; drawing and input
	/// use indices 0 to 16.
	/// </summary>
	public myButton[] singlePlayerButtons;
	
	public myButton[] multiPlayerButtons;
	
	public myButton[] optionsButtons;
	
	public UnityEngine.Texture2D cursor;
	
	public UnityEngine.Texture2D Logo;
	
	/// <summary>
	/// text[0] is the level-select heading, text[1] and text[2] sit beside the two page buttons,
	/// text[3 + page] is the page title (indices 3 to 7 for pages 0 to 4), and text[9] is the
	/// state-5 heading.
	/// </summary>
	public myText textArray;
	
	public UnityEngine.GUIStyle singleplayerMenuTitle;
	
	public UnityEngine.GUIStyle singleplayerLevelTitle;
	
	public UnityEngine.GUIStyle singleplayerNormalFont;
	
	public UnityEngine.GUIStyle singleplayerBoldFont;
	
	/// <summary>
	/// Indexed by 1-based level number, so entry 0 is not read, and page 4 reads up to entry 25, so
	/// at least 26 entries are needed.
	/// </summary>
	public int[] LevelTimes;
	
	/// <summary>
	/// 0 main, 1 profile, 2 level select, 3 and 4 back-only screens, 5 loading; Update, OnGUI and
	/// EnterState all switch on it.
	/// </summary>
	private int menuState;
	
	/// <summary>
	/// Set only in state 5; while true OnGUI stops drawing the cursor.
	/// </summary>
	private bool loading;
	
	private UnityEngine.Texture2D curBackground;
	
	/// <summary>
	/// Mouse position clamped to the screen, in Unity's screen coordinates with the origin at the
	/// bottom-left.
	/// </summary>
	private UnityEngine.Vector3 newPosition;
	
	private bool isA_Pressed;
	
	private bool isB_Pressed;
	
	/// <summary>
	/// Left edge of the centred background; every button and label position adds this.
	/// </summary>
	private int offsetX;
	
	private int offsetY;
	
	/// <summary>
	/// Used only for its comText strings in OnGUI; the other save calls go through static SaveData
	/// methods.
	/// </summary>
	private SaveData saveData;
	
	private int levelSelected;
	
	/// <summary>
	/// Page of five levels, kept in the range 0 to 4 by the wrap in UpdateLevelSelectButtons.
	/// </summary>
	private int curLevelSelectPage;
	
	private bool isMinus_Pressed;
	
	/// <summary>
	/// Same point as newPosition but with y measured from the top, which is the space GUI
	/// rectangles and button hit tests use.
	/// </summary>
	private UnityEngine.Vector2 testCursorPos;
	
	/// <summary>
	/// Sets the values the fields would already have by default; Start then chooses the real
	/// starting state.
	/// </summary>
	public MainMenus()
	{
		this.menuState = 0;
		this.loading = false;
		this.isA_Pressed = false;
		this.isB_Pressed = false;
		this.offsetX = 0;
		this.offsetY = 0;
		this.levelSelected = 0;
		this.curLevelSelectPage = 0;
		this.isMinus_Pressed = false;
	}
	
	public void Start()
	{
		UnityEngine.GameObject saveObject;
		// If no object of that name exists, saveData stays null; only the level-select drawing
		// reads it.
		saveObject = UnityEngine.GameObject.Find("SaveGameData");
		if (saveObject)
		{
			this.saveData = ((SaveData)saveObject.GetComponent(typeof(SaveData)));
		}
		// Must run after saveData is looked up, so the first screen is set up before any Update or
		// OnGUI.
		this.EnterState(0);
	}
	
	public void EnterState(int state)
	{
		this.menuState = state;
		switch (this.menuState)
		{
			case 0:
			{
				this.curBackground = this.backgroundList[0];
				// Centres the background. With a 1024-pixel-wide screen and a 640-pixel-wide
				// background, offsetX = 512 - 320 = 192, and a button at 265 is placed at x = 457.
				this.offsetX = (UnityEngine.Screen.width / 2) - (this.curBackground.width / 2);
				this.offsetY = (UnityEngine.Screen.height / 2) - (this.curBackground.height / 2);
				this.mainButtons[0].SetPosition(new UnityEngine.Vector2(265 + this.offsetX, 151 + this.offsetY));
				this.mainButtons[1].SetPosition(new UnityEngine.Vector2(179 + this.offsetX, 213 + this.offsetY));
				this.mainButtons[2].SetPosition(new UnityEngine.Vector2(261 + this.offsetX, 281 + this.offsetY));
				break;
			}
			case 1:
			{
				this.curBackground = this.backgroundList[0];
				this.offsetX = (UnityEngine.Screen.width / 2) - (this.curBackground.width / 2);
				this.offsetY = (UnityEngine.Screen.height / 2) - (this.curBackground.height / 2);
				this.profileButtons[0].SetPosition(new UnityEngine.Vector2(265 + this.offsetX, 151 + this.offsetY));
				this.profileButtons[1].SetPosition(new UnityEngine.Vector2(179 + this.offsetX, 213 + this.offsetY));
				this.profileButtons[2].SetPosition(new UnityEngine.Vector2(261 + this.offsetX, 281 + this.offsetY));
				break;
			}
			case 2:
			{
				if (typeof(SaveData) != null)
				{
					// Opens on the page holding the current level. Level 7 gives (7 - 1) / 5 = 1,
					// so page 1, covering levels 6 to 10.
					this.curLevelSelectPage = ((SaveData.GetCurrentLevel() - 1) / 5);
				}
				this.curBackground = this.backgroundList[2];
				this.offsetX = (UnityEngine.Screen.width / 2) - (this.curBackground.width / 2);
				this.offsetY = (UnityEngine.Screen.height / 2) - (this.curBackground.height / 2);
				// Indices 0 and 1 are the page buttons, 2 to 6 the five level slots, 7 to 11 the
				// icons shown when GetHairpick is true, and 12 to 16 the icons shown for a beaten
				// time.
				this.singlePlayerButtons[0].SetPosition(new UnityEngine.Vector2(-5 + this.offsetX, 81 + this.offsetY));
				this.singlePlayerButtons[1].SetPosition(new UnityEngine.Vector2(486 + this.offsetX, 81 + this.offsetY));
				this.singlePlayerButtons[2].SetPosition(new UnityEngine.Vector2(7 + this.offsetX, 180 + this.offsetY));
				this.singlePlayerButtons[3].SetPosition(new UnityEngine.Vector2(124 + this.offsetX, 180 + this.offsetY));
				this.singlePlayerButtons[4].SetPosition(new UnityEngine.Vector2(240 + this.offsetX, 180 + this.offsetY));
				this.singlePlayerButtons[5].SetPosition(new UnityEngine.Vector2(357 + this.offsetX, 180 + this.offsetY));
				this.singlePlayerButtons[6].SetPosition(new UnityEngine.Vector2(473 + this.offsetX, 180 + this.offsetY));
				this.singlePlayerButtons[7].SetPosition(new UnityEngine.Vector2(11 + this.offsetX, 310 + this.offsetY));
				this.singlePlayerButtons[8].SetPosition(new UnityEngine.Vector2(131 + this.offsetX, 310 + this.offsetY));
				this.singlePlayerButtons[9].SetPosition(new UnityEngine.Vector2(248 + this.offsetX, 310 + this.offsetY));
				this.singlePlayerButtons[10].SetPosition(new UnityEngine.Vector2(364 + this.offsetX, 310 + this.offsetY));
				this.singlePlayerButtons[11].SetPosition(new UnityEngine.Vector2(481 + this.offsetX, 310 + this.offsetY));
				this.singlePlayerButtons[12].SetPosition(new UnityEngine.Vector2(58 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[13].SetPosition(new UnityEngine.Vector2(174 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[14].SetPosition(new UnityEngine.Vector2(291 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[15].SetPosition(new UnityEngine.Vector2(407 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[16].SetPosition(new UnityEngine.Vector2(523 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[17].SetPosition(new UnityEngine.Vector2(58 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[18].SetPosition(new UnityEngine.Vector2(174 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[19].SetPosition(new UnityEngine.Vector2(291 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[20].SetPosition(new UnityEngine.Vector2(407 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[21].SetPosition(new UnityEngine.Vector2(523 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[22].SetPosition(new UnityEngine.Vector2(58 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[23].SetPosition(new UnityEngine.Vector2(174 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[24].SetPosition(new UnityEngine.Vector2(291 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[25].SetPosition(new UnityEngine.Vector2(407 + this.offsetX, 311 + this.offsetY));
				this.singlePlayerButtons[26].SetPosition(new UnityEngine.Vector2(523 + this.offsetX, 311 + this.offsetY));
				break;
			}
			case 3:
			{
				this.curBackground = this.backgroundList[3];
				this.offsetX = (UnityEngine.Screen.width / 2) - (this.curBackground.width / 2);
				this.offsetY = (UnityEngine.Screen.height / 2) - (this.curBackground.height / 2);
				break;
			}
			case 4:
			{
				this.curBackground = this.backgroundList[4];
				this.offsetX = (UnityEngine.Screen.width / 2) - (this.curBackground.width / 2);
				this.offsetY = (UnityEngine.Screen.height / 2) - (this.curBackground.height / 2);
				break;
			}
			case 5:
			{
				// Offsets keep their values from the previous state, so the state-5 background is
				// drawn at the level-select position.
				this.curBackground = this.backgroundList[5];
				this.loading = true;
				break;
			}
		}
	}
	
	public void Update()
	{
		// Must run first so the click flags and newPosition are current before any button handler
		// reads them.
		this.UpdateCursor();
		this.testCursorPos.x = this.newPosition.x;
		// Flips y from the mouse's bottom-left origin to the GUI's top-left origin. On a
		// 768-pixel-high screen, a mouse y of 700 becomes 68.
		this.testCursorPos.y = (UnityEngine.Screen.height - this.newPosition.y);
		switch (this.menuState)
		{
			case 0:
			{
				this.UpdateMainMenuButtons();
				break;
			}
			case 1:
			{
				this.UpdateProfileMenuButtons();
				break;
			}
			case 2:
			{
				this.UpdateLevelSelectButtons();
				break;
			}
			case 3:
			{
				this.UpdateMultiplayerButtons();
				break;
			}
			case 4:
			{
				this.UpdateOptionsButtons();
				break;
			}
			case 5:
			{
				break;
			}
		}
	}
	
	public void OnGUI()
	{
		// Drawn first because GUI calls paint in order, so the logo, labels and buttons land on
		// top of it.
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(this.offsetX, this.offsetY, this.curBackground.width, this.curBackground.height), this.curBackground);
		switch (this.menuState)
		{
			case 0:
			{
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(118 + this.offsetX, 6 + this.offsetY, this.Logo.width, this.Logo.height), this.Logo);
				this.mainButtons[0].ButtonOnGui();
				break;
			}
			case 1:
			{
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(118 + this.offsetX, 6 + this.offsetY, this.Logo.width, this.Logo.height), this.Logo);
				this.profileButtons[0].ButtonOnGui();
				this.profileButtons[1].ButtonOnGui();
				this.profileButtons[2].ButtonOnGui();
				break;
			}
			case 2:
			{
				int comTextIndex;
				int pageLevelOffset;
				int firstLevel;
				int lastLevel;
				// firstLevel is the first level on the page (1-based) and lastLevel the last, so page 0
				// covers levels 1 to 5.
				comTextIndex = (this.curLevelSelectPage * 5);
				pageLevelOffset = (this.curLevelSelectPage * 5);
				firstLevel = (pageLevelOffset + 1);
				lastLevel = (pageLevelOffset + 5);
				UnityEngine.GUI.Label(new UnityEngine.Rect(204 + this.offsetX, 8 + this.offsetY, 200, 64), this.textArray.text[0], this.singleplayerMenuTitle);
				// Page title index is 3 + page, so page 2 shows text[5].
				UnityEngine.GUI.Label(new UnityEngine.Rect(120 + this.offsetX, 112 + this.offsetY, 370, 64), this.textArray.text[(3 + this.curLevelSelectPage)], this.singleplayerLevelTitle);
				this.singlePlayerButtons[0].ButtonOnGui();
				UnityEngine.GUI.Label(new UnityEngine.Rect(36 + this.offsetX, 140 + this.offsetY, 70, 24), this.textArray.text[1], this.singleplayerNormalFont);
				this.singlePlayerButtons[1].ButtonOnGui();
				UnityEngine.GUI.Label(new UnityEngine.Rect(520 + this.offsetX, 140 + this.offsetY, 50, 24), this.textArray.text[2], this.singleplayerNormalFont);
				int levelTime;
				string minutesText;
				int timePart;
				string secondsText;
				this.singlePlayerButtons[2].ButtonOnGui();
				// Three comText entries per level. Page 1 starts at 5 * 3 = 15, so its five slots
				// read entries 15 to 29 as the index advances after each label.
				comTextIndex = (comTextIndex * 3);
				UnityEngine.GUI.Label(new UnityEngine.Rect(29 + this.offsetX, 218 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(29 + this.offsetX, 236 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(29 + this.offsetX, 254 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				// Formats the saved seconds as mm:ss with zero padding. 125 gives 125 / 60 = 2,
				// shown as "02", and 125 % 60 = 5, shown as "05", for "02:05"; a time of 600 or
				// more gives three-digit minutes with no padding.
				levelTime = SaveData.GetLevelTime((firstLevel + 0));
				minutesText = null;
				timePart = levelTime / 60;
				if (timePart < 10)
				{
					minutesText = ("0" + timePart);
				}
				else
				{
					minutesText = ("" + timePart);
				}
				secondsText = null;
				timePart = levelTime % 60;
				if (timePart < 10)
				{
					secondsText = ("0" + timePart);
				}
				else
				{
					secondsText = ("" + timePart);
				}
				UnityEngine.GUI.Label(new UnityEngine.Rect(46 + this.offsetX, 274 + this.offsetY, 50, 24), ((minutesText + ":") + secondsText), this.singleplayerBoldFont);
				this.singlePlayerButtons[3].ButtonOnGui();
				UnityEngine.GUI.Label(new UnityEngine.Rect(147 + this.offsetX, 218 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(147 + this.offsetX, 236 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(147 + this.offsetX, 254 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				levelTime = SaveData.GetLevelTime((firstLevel + 1));
				minutesText = null;
				timePart = levelTime / 60;
				if (timePart < 10)
				{
					minutesText = ("0" + timePart);
				}
				else
				{
					minutesText = ("" + timePart);
				}
				secondsText = null;
				timePart = levelTime % 60;
				if (timePart < 10)
				{
					secondsText = ("0" + timePart);
				}
				else
				{
					secondsText = ("" + timePart);
				}
				UnityEngine.GUI.Label(new UnityEngine.Rect(162 + this.offsetX, 274 + this.offsetY, 50, 24), ((minutesText + ":") + secondsText), this.singleplayerBoldFont);
				this.singlePlayerButtons[4].ButtonOnGui();
				UnityEngine.GUI.Label(new UnityEngine.Rect(263 + this.offsetX, 218 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(263 + this.offsetX, 236 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(263 + this.offsetX, 254 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				levelTime = SaveData.GetLevelTime((firstLevel + 2));
				minutesText = null;
				timePart = levelTime / 60;
				if (timePart < 10)
				{
					minutesText = ("0" + timePart);
				}
				else
				{
					minutesText = ("" + timePart);
				}
				secondsText = null;
				timePart = levelTime % 60;
				if (timePart < 10)
				{
					secondsText = ("0" + timePart);
				}
				else
				{
					secondsText = ("" + timePart);
				}
				UnityEngine.GUI.Label(new UnityEngine.Rect(280 + this.offsetX, 274 + this.offsetY, 50, 24), ((minutesText + ":") + secondsText), this.singleplayerBoldFont);
				this.singlePlayerButtons[5].ButtonOnGui();
				UnityEngine.GUI.Label(new UnityEngine.Rect(380 + this.offsetX, 218 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(380 + this.offsetX, 236 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(380 + this.offsetX, 254 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				levelTime = SaveData.GetLevelTime((firstLevel + 3));
				minutesText = null;
				timePart = levelTime / 60;
				if (timePart < 10)
				{
					minutesText = ("0" + timePart);
				}
				else
				{
					minutesText = ("" + timePart);
				}
				secondsText = null;
				timePart = levelTime % 60;
				if (timePart < 10)
				{
					secondsText = ("0" + timePart);
				}
				else
				{
					secondsText = ("" + timePart);
				}
				UnityEngine.GUI.Label(new UnityEngine.Rect(398 + this.offsetX, 274 + this.offsetY, 50, 24), ((minutesText + ":") + secondsText), this.singleplayerBoldFont);
				this.singlePlayerButtons[6].ButtonOnGui();
				UnityEngine.GUI.Label(new UnityEngine.Rect(496 + this.offsetX, 218 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(496 + this.offsetX, 236 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				UnityEngine.GUI.Label(new UnityEngine.Rect(496 + this.offsetX, 254 + this.offsetY, 81, 24), this.saveData.comText[comTextIndex++], this.singleplayerNormalFont);
				levelTime = SaveData.GetLevelTime((firstLevel + 4));
				minutesText = null;
				timePart = levelTime / 60;
				if (timePart < 10)
				{
					minutesText = ("0" + timePart);
				}
				else
				{
					minutesText = ("" + timePart);
				}
				secondsText = null;
				timePart = levelTime % 60;
				if (timePart < 10)
				{
					secondsText = ("0" + timePart);
				}
				else
				{
					secondsText = ("" + timePart);
				}
				UnityEngine.GUI.Label(new UnityEngine.Rect(512 + this.offsetX, 274 + this.offsetY, 50, 24), ((minutesText + ":") + secondsText), this.singleplayerBoldFont);
				// Each of buttons 7 to 11 is drawn only for a page level whose GetHairpick is
				// true; these buttons are drawn but never checked for clicks.
				if (SaveData.GetHairpick(firstLevel))
				{
					this.singlePlayerButtons[7].ButtonOnGui();
				}
				if (SaveData.GetHairpick((firstLevel + 1)))
				{
					this.singlePlayerButtons[8].ButtonOnGui();
				}
				if (SaveData.GetHairpick((firstLevel + 2)))
				{
					this.singlePlayerButtons[9].ButtonOnGui();
				}
				if (SaveData.GetHairpick((firstLevel + 3)))
				{
					this.singlePlayerButtons[10].ButtonOnGui();
				}
				if (SaveData.GetHairpick(lastLevel))
				{
					this.singlePlayerButtons[11].ButtonOnGui();
				}
				// Shows the time icon when a saved time exists and is below the LevelTimes target;
				// a zero saved time is excluded, so it never shows the icon.
				if (((SaveData.GetLevelTime(firstLevel) < this.LevelTimes[firstLevel])) && (SaveData.GetLevelTime(firstLevel) != 0))
				{
					this.singlePlayerButtons[12].ButtonOnGui();
				}
				if (((SaveData.GetLevelTime((firstLevel + 1)) < this.LevelTimes[(firstLevel + 1)])) && (SaveData.GetLevelTime((firstLevel + 1)) != 0))
				{
					this.singlePlayerButtons[13].ButtonOnGui();
				}
				if (((SaveData.GetLevelTime((firstLevel + 2)) < this.LevelTimes[(firstLevel + 2)])) && (SaveData.GetLevelTime((firstLevel + 2)) != 0))
				{
					this.singlePlayerButtons[14].ButtonOnGui();
				}
				if (((SaveData.GetLevelTime((firstLevel + 3)) < this.LevelTimes[(firstLevel + 3)])) && (SaveData.GetLevelTime((firstLevel + 3)) != 0))
				{
					this.singlePlayerButtons[15].ButtonOnGui();
				}
				if (((SaveData.GetLevelTime(lastLevel) < this.LevelTimes[lastLevel])) && (SaveData.GetLevelTime(lastLevel) != 0))
				{
					this.singlePlayerButtons[16].ButtonOnGui();
				}
				break;
			}
			case 5:
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect(204 + this.offsetX, 8 + this.offsetY, 200, 64), this.textArray.text[9], this.singleplayerMenuTitle);
				break;
			}
		}
		// The cursor texture is drawn last so it stays above every other element, and it is hidden
		// once loading has started.
		if (( !this.loading ))
		{
			// Centres the texture on the cursor point, using the same y flip as testCursorPos.
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((this.newPosition.x - (this.cursor.width / 2)), (UnityEngine.Screen.height - this.newPosition.y - (this.cursor.height / 2)), this.cursor.width, this.cursor.height), this.cursor);
		}
	}
	
	public void UpdateMainMenuButtons()
	{
		// ButtonUpdate gets the flipped cursor point and this frame's left-click flag; a true
		// result moves to the profile screen.
		if (this.mainButtons[0].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
		{
			this.EnterState(1);
		}
	}
	
	public void UpdateProfileMenuButtons()
	{
		// A right click returns to the main menu and skips the profile buttons in that frame.
		if (this.isB_Pressed)
		{
			this.EnterState(0);
		}
		else
		{
			// Each profile button selects profile 1, 2 or 3 and then opens level select, whose
			// EnterState reads the current level for that profile.
			if (this.profileButtons[0].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				if (typeof(SaveData) != null)
				{
					SaveData.SetCurrentProfile(1);
				}
				this.EnterState(2);
			}
			if (this.profileButtons[1].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				if (typeof(SaveData) != null)
				{
					SaveData.SetCurrentProfile(2);
				}
				this.EnterState(2);
			}
			if (this.profileButtons[2].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				if (typeof(SaveData) != null)
				{
					SaveData.SetCurrentProfile(3);
				}
				this.EnterState(2);
			}
		}
	}
	
	public void UpdateLevelSelectButtons()
	{
		if (this.isB_Pressed)
		{
			this.EnterState(1);
		}
		else
		{
			if (this.singlePlayerButtons[0].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				// Wraps from page 0 back to page 4.
				this.curLevelSelectPage--;
				if (this.curLevelSelectPage < 0)
				{
					this.curLevelSelectPage = 4;
				}
			}
			if (this.singlePlayerButtons[1].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				// Wraps from page 4 back to page 0, so the pages form a ring of five.
				this.curLevelSelectPage++;
				if (this.curLevelSelectPage > 4)
				{
					this.curLevelSelectPage = 0;
				}
			}
			if (this.singlePlayerButtons[2].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				// Slot k on page p is level p * 5 + k; slot 1 on page 2 is level 11.
				this.levelSelected = ((this.curLevelSelectPage * 5) + 1);
				// The load starts only when GetLevelLocked returns true; otherwise the click does
				// nothing.
				if (SaveData.GetLevelLocked(this.levelSelected))
				{
					this.EnterState(5);
					// The short delay gives OnGUI a chance to draw the state-5 screen before
					// LoadLevel starts the scene load.
					this.Invoke("LoadLevel", 0.025F);
				}
			}
			if (this.singlePlayerButtons[3].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				this.levelSelected = ((this.curLevelSelectPage * 5) + 2);
				if (SaveData.GetLevelLocked(this.levelSelected))
				{
					this.EnterState(5);
					this.Invoke("LoadLevel", 0.025F);
				}
			}
			if (this.singlePlayerButtons[4].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				this.levelSelected = ((this.curLevelSelectPage * 5) + 3);
				if (SaveData.GetLevelLocked(this.levelSelected))
				{
					this.EnterState(5);
					this.Invoke("LoadLevel", 0.025F);
				}
			}
			if (this.singlePlayerButtons[5].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				this.levelSelected = ((this.curLevelSelectPage * 5) + 4);
				if (SaveData.GetLevelLocked(this.levelSelected))
				{
					this.EnterState(5);
					this.Invoke("LoadLevel", 0.025F);
				}
			}
			if (this.singlePlayerButtons[6].ButtonUpdate(this.testCursorPos, this.isA_Pressed))
			{
				this.levelSelected = ((this.curLevelSelectPage * 5) + 5);
				if (SaveData.GetLevelLocked(this.levelSelected))
				{
					this.EnterState(5);
					this.Invoke("LoadLevel", 0.025F);
				}
			}
			// Holding no state of its own, this calls SaveData.UnlockLevels in each frame the
			// minus key goes down.
			if (this.isMinus_Pressed)
			{
				SaveData.UnlockLevels();
			}
		}
	}
	
	public void UpdateMultiplayerButtons()
	{
		if (this.isB_Pressed)
		{
			this.EnterState(0);
		}
	}
	
	public void UpdateOptionsButtons()
	{
		if (this.isB_Pressed)
		{
			this.EnterState(0);
		}
	}
	
	public void LoadLevel()
	{
		// Tells SaveData which level is starting before the scene is replaced; the scene name is
		// "level" plus the number, so level 11 loads "level11".
		SaveData.LoadLevel(this.levelSelected);
		UnityEngine.Application.LoadLevel(("level" + this.levelSelected));
	}
	
	public void LoadMultiPlayerLevel()
	{
		UnityEngine.Application.LoadLevel("frobots_MP_1");
	}
	
	public void UpdateCursor()
	{
		// GetMouseButtonDown is true only in the frame the button goes down, so holding a button
		// triggers an action once.
		this.isA_Pressed = UnityEngine.Input.GetMouseButtonDown(0);
		this.isB_Pressed = UnityEngine.Input.GetMouseButtonDown(1);
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Minus))
		{
			this.isMinus_Pressed = true;
		}
		else
		{
			this.isMinus_Pressed = false;
		}
		// Clamps x to 0 to Screen.width. The else-if branch runs only when x is below 0, so x =
		// -20 becomes 0 and any x past the width becomes the width.
		if (!((UnityEngine.Input.mousePosition.x > UnityEngine.Screen.width)) && !((UnityEngine.Input.mousePosition.x < 0)))
		{
			this.newPosition.x = UnityEngine.Input.mousePosition.x;
		}
		else if (!((UnityEngine.Input.mousePosition.x > UnityEngine.Screen.width)))
		{
			this.newPosition.x = 0;
		}
		else
		{
			this.newPosition.x = UnityEngine.Screen.width;
		}
		// Same clamp for y against Screen.height.
		if (!((UnityEngine.Input.mousePosition.y > UnityEngine.Screen.height)) && !((UnityEngine.Input.mousePosition.y < 0)))
		{
			this.newPosition.y = UnityEngine.Input.mousePosition.y;
		}
		else if (!((UnityEngine.Input.mousePosition.y > UnityEngine.Screen.height)))
		{
			this.newPosition.y = 0;
		}
		else
		{
			this.newPosition.y = UnityEngine.Screen.height;
		}
		// Checked in every state, including while loading, because Update always calls this
		// method.
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			UnityEngine.Application.Quit();
		}
	}
	
	public void Main()
	{
	}
}
