/*
 * Runs the in-game overlay for a level: a timed level intro, a sliding HUD, dialog panels and a
 * pause menu, all drawn with immediate-mode GUI. Start waits one frame, then Update steps the
 * intro through states 0 to 3 before handing control to the player or to a queued dialog. After
 * the intro, Update either drives the three pause buttons or slides the HUD toward its on- or
 * off-screen positions, while OnGUI draws the intro, the pause menu or the dialog and HUD, chosen
 * by the same flags. Other scripts call the public setters and Start/End methods to change what is
 * shown and whether the player controller accepts input.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InGameMenus : MonoBehaviour
{
	/// <summary>
	/// Supplies every string and dialog head texture drawn here; its arrays are indexed directly by
	/// curImage, tutorialNum and the fixed menu indices 0 to 3.
	/// </summary>
	public Localization localizationText;
	public Texture dialogBox;
	public GUISkin customSkin;	//All one GUILabel
	
	public Texture frobotIcon;
	public Texture[] weaponIcons;
	public Texture[] dialogIcons;
	
	//HUD
	public float hudMoveSpeed         = 2;
		
	//Level Intro
	public GUISkin levelIntroSkin;
	/// <summary>
	/// Seconds from the end of the first frame until the intro title stops fading and the black
	/// background is hidden.
	/// </summary>
	public float levelIntroLength     = 4;
	/// <summary>
	/// Seconds into the intro before the title starts to fade in.
	/// </summary>
	public float levelIntroFadeDelay  = 1;
	/// <summary>
	/// Alpha added to the title each frame, not each second, so at 0.005 the fade needs 200 frames
	/// to reach full opacity.
	/// </summary>
	public float levelIntroFadeSpeed  = 0.005f;
	
		//tutorial vars
	public Texture sixteenByNine;	
	
	/// <summary>
	/// True until Update's intro reaches state 3; while set, OnGUI draws only the intro and
	/// EndTutorial does nothing.
	/// </summary>
	bool levelIntro                   = true;
	int  curImage                     = 0;
	
	int tutorialNum                   = 0;
	bool isTutorial                   = false;
	
	bool forcePosition                = false;
	bool forceTopPosition             = false;
	/// <summary>
	/// Set when a dialog is requested; before the first frame it also marks the stored arguments
	/// for replay at the end of the intro.
	/// </summary>
	bool shouldDisplayTutorial        = false;
	
	//IN-GAME FRobot script
	FrobotMoveController moveControl;
	PlayerHealthController healthControl;
	
	//HUD vars
	string lifeStr                    = "";
	int selectedAltWeapon             = 0;	//Holds the curwent weapon
	bool isHudDisplayed               = true;
	bool shouldHideHud                = false;
	
	//TUTORIAL Start Positions
	int startWidth                    = -16 - 60;
	int startHeight                   = 288;	//En la 288
	int topStartHeightAdj             = 252;
	bool isTop                        = false;
	
	//target is frobot icon y = 16, lifeStr = 48, Weapon Icon = 13
	Rect dialogHeadPos, dialogBoxPos, textPos, levelNumberPos, levelTitlePos, frobotIconPos, lifeStrPos, weaponIconPos;
	/// <summary>
	/// On-screen y values for the HUD; the off values are computed in Start so each element sits
	/// just above the top edge.
	/// </summary>
	int onFrobotIconY = 16, onLifeStrY = 48, onWeaponIconY = 13, 
		offFrobotIconY, offLifeStrY, offWeaponIconY;
	/// <summary>
	/// HUD slide position: 0 puts the elements at their on values, 1 at their off values.
	/// </summary>
	float curPosPercent = 1.0f;	//Used for lerping
	
	//Level Intro
	float levelIntroTime            = 0;
	float fadePercent = 0;
	bool isFirstFrameDone           = false;
	/// <summary>
	/// Intro stage: 0 title fade, 1 respawn start, 2 three-second wait, 3 hand-over.
	/// </summary>
	int introState                  = 0;
	
	//Icon controller
	bool isIcon = false;
	int[] iconNum;
	Vector2[] iconPos;
	
	IEnumerator Start()
	{
		// Requires an object tagged Player carrying both controllers; input stays disabled until
		// the intro reaches state 3.
		moveControl = (FrobotMoveController)GameObject.FindWithTag("Player").GetComponent(typeof(FrobotMoveController));
		healthControl = (PlayerHealthController)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerHealthController));
		moveControl.toggleControl(false); //player can't move yet
		
		// The black background is shown during the intro and, after it, only while paused.
		GameObject sceneObject = GameObject.Find("BlackBackground");
		meshRender = (MeshRenderer)sceneObject.GetComponent(typeof(MeshRenderer));
		if (meshRender == null && Debug.isDebugBuild)
			Debug.LogError("meshRender == null", this);
		
		sceneObject = GameObject.Find("Game");
		if (sceneObject != null)
		{
			// gameScript stays null when no object named Game exists; the pause buttons call into
			// it.
			gameScript = (Game)sceneObject.GetComponent(typeof(Game));
		}
		
		//reltive to screen
		frobotIconPos = new Rect(32, onFrobotIconY, frobotIcon.width, frobotIcon.height);
		lifeStrPos = new Rect(32 + 50, onLifeStrY, 32, 24);
		weaponIconPos = new Rect(Screen.width - 32 - weaponIcons[0].width, onWeaponIconY, 64, 64);	//all weappwn icons should be the same size
		
		levelNumberPos = new Rect(0, 228, Screen.width, 16);
		levelTitlePos = new Rect(0, 252, Screen.width, 16);
		
		// Worked example for a 32 px tall icon: offFrobotIconY = -(16 + 32) = -48, so its bottom
		// edge rests at y 0; offLifeStrY = -48 + 32 = -16 keeps the label 32 px below the icon,
		// and offWeaponIconY = -(13 + 64) = -77.
		offFrobotIconY = (int)((frobotIconPos.y + frobotIconPos.height) * -1);
		offLifeStrY = (int)(offFrobotIconY + (lifeStrPos.y - frobotIconPos.y));
		offWeaponIconY = (int)((weaponIconPos.y + weaponIconPos.height) * -1);
		ForceHideHud();	//just in case, and for start position
		//Tutorial hasn't been loaded
		
		yield return new WaitForEndOfFrame();
		
		// Until this flag is set, Update does nothing and StartTutorial only stores its arguments;
		// the intro clock starts here, after the first frame.
		isFirstFrameDone = true;	//works for now?
		
		//level into Start
		fadePercent = 0;
		levelIntroTime = Time.time + levelIntroLength;
		
		moveControl.HideCursor(true);
		
		// A lerp factor of 1 returns the off value, so the HUD starts above the screen, matching
		// curPosPercent = 1 from ForceHideHud.
		frobotIconPos.y = Mathf.Lerp(onFrobotIconY, offFrobotIconY, 1);	//1 by default
		lifeStrPos.y = Mathf.Lerp(onLifeStrY, offLifeStrY, 1);
		weaponIconPos.y = Mathf.Lerp(onWeaponIconY, offWeaponIconY, 1);
		
		//Pause button locations
		PauseButtons[0].SetPosition(new Vector2(pauseButtonPositions[0].x,pauseButtonPositions[0].y));
		PauseButtons[1].SetPosition(new Vector2(pauseButtonPositions[1].x,pauseButtonPositions[1].y));
		PauseButtons[2].SetPosition(new Vector2(pauseButtonPositions[2].x,pauseButtonPositions[2].y));
		
		// Centres the pause title horizontally: on a 1280 wide screen with a 400 px image, x = 640
		// - 200 = 440.
		titlePause = new Rect(Screen.width/2 - PauseTitleImage.width/2, 90, PauseTitleImage.width, PauseTitleImage.height);
		
		// Only these four exact resolutions get an overlay texture; any other size leaves
		// showBlackBars false and draws no bars.
		if(Screen.width == 1280 && Screen.height == 720)  
		{
			showBlackBars = true;
			blackbars = one280x720;
		}
		else if(Screen.width == 1280 && Screen.height == 800) 
		{
			showBlackBars = true;
			blackbars = one280x800;
		}
		else if(Screen.width == 1920 && Screen.height == 1080) 
		{
			showBlackBars = true;
			blackbars = one920x1080;
		}
		else if(Screen.width == 1920 && Screen.height == 1200)  
		{
			showBlackBars = true;
			blackbars = one920x1200;
		}
	}
	
	public  bool isLevelIntroDone()  
	{
		return !levelIntro;
	}
	
	/// <summary>
	/// Snaps the HUD to hidden: with curPosPercent at 1, the next Update adds time, passes 1,
	/// clears isHudDisplayed and writes the off positions in that same frame.
	/// </summary>
	public void ForceHideHud()
	{
		shouldHideHud = true;
		isHudDisplayed = true;
		
		curPosPercent = 1;
	}
	
	public void HideHud(bool curShouldHideHud)
	{	
		// Hiding only starts from a fully shown HUD (curPosPercent 0), while a request to show
		// always applies; after the intro curPosPercent is 1, so HideHud(false) slides the HUD in
		// over 0.5 s at hudMoveSpeed 2.
		if (curShouldHideHud == true && curPosPercent != 0) // if we have it being hidden already, we won't change
			return;
		
		shouldHideHud = curShouldHideHud;
		isHudDisplayed = true;
	}
	
	public void Update()
	{
		if (!isFirstFrameDone)	//we can't read good values!
			return;
		
		if (levelIntro)
		{			
			if (introState == 0)
			{
				// The left side is the intro's start plus levelIntroFadeDelay, so the title fade
				// begins that delay (1 by default) into the intro.
				if (levelIntroTime - (levelIntroLength - levelIntroFadeDelay) < Time.time)
				{
					fadePercent += levelIntroFadeSpeed;
					
					// At the intro's end the background swaps to the pause material and is hidden,
					// so PauseGame later shows it with that material.
					if (levelIntroTime < Time.time)
					{	
						meshRender.material = pauseMaterial;
						meshRender.enabled = false;
										
						introState = 1;
					}	
				}
			}
			else if (introState == 1)
			{
				// The respawn runs as a coroutine on the health controller, and state 2 waits 3
				// seconds from this point before the hand-over.
				healthControl.StartCoroutine( healthControl.Respawn() );
				levelIntroTime = Time.time + 3;
				
				introState = 2;
			}
			else if (introState == 2)
			{
				if (levelIntroTime < Time.time)
					introState = 3;
			}
			else if (introState == 3)
			{
				moveControl.HideCursor(false);
				
				// A tutorial or random dialog queued before the first frame is started only now,
				// with the arguments stored by StartTutorial; it takes over control handling
				// instead of toggleControl.
				if (shouldDisplayTutorial)
					StartTutorial(isTutorial, tutorialNum, curImage, isIcon, iconNum, iconPos, forcePosition);
				else
					moveControl.toggleControl(true);
					
				// isHudDisplayed false with curPosPercent still 1 leaves the HUD hidden and
				// unanimated until HideHud(false) is called.
				levelIntro = false;
				isHudDisplayed = false;
			}
		}//end if levelIntro
		else if (isPaused)
		{
			// Each button gets the last cursor position and A state passed in through SetCursorPos
			// and SetAbutton.
			if (this.PauseButtons[0].ButtonUpdate(testCursorPos, isA_Pressed))
			{
				print("pause");
				// Clearing the press before buttons 1 and 2 are checked keeps the press that
				// resumed the game from also restarting or exiting it in the same frame.
				isA_Pressed = false;
				gameScript.PauseGame(false);
			}
			
			if (this.PauseButtons[1].ButtonUpdate(testCursorPos, isA_Pressed))
				gameScript.RestartLevel();
			
			if (this.PauseButtons[2].ButtonUpdate(testCursorPos, isA_Pressed))
				gameScript.ExitLevel();
		}//end if paused
		else if (isHudDisplayed)
		{
			if (shouldHideHud)
			{
				// At hudMoveSpeed 2 a full slide takes 0.5 s; passing 1 stops the animation and
				// OnGUI stops drawing the HUD.
				curPosPercent += Time.deltaTime * hudMoveSpeed;
				
				if (curPosPercent > 1)
				{
					isHudDisplayed = false;
					curPosPercent = 1;
				}
				
				frobotIconPos.y = Mathf.Lerp(onFrobotIconY, offFrobotIconY, curPosPercent);
				lifeStrPos.y = Mathf.Lerp(onLifeStrY, offLifeStrY, curPosPercent);
				weaponIconPos.y = Mathf.Lerp(onWeaponIconY, offWeaponIconY, curPosPercent);
			}
			else
			{
				// Showing clamps at 0 but keeps isHudDisplayed set, so the HUD stays drawn.
				curPosPercent -= Time.deltaTime * hudMoveSpeed;
				if (curPosPercent < 0)
					curPosPercent = 0;
				
				frobotIconPos.y = Mathf.Lerp(onFrobotIconY, offFrobotIconY, curPosPercent);
				lifeStrPos.y = Mathf.Lerp(onLifeStrY, offLifeStrY, curPosPercent);
				weaponIconPos.y = Mathf.Lerp(onWeaponIconY, offWeaponIconY, curPosPercent);
			}
		}	//end if HUD
	} //end of method
	
	
	//tutorial
	public void StartTutorial( bool bIsTutorial, int nTutorialNum, int nImage, bool nIsIcon, int[] nIconNum, Vector2[] nIconPos, bool bForcePosition)
	{
		//do some hiding stuff, too!
		if (!isFirstFrameDone)
		{
			// Before the first frame only the arguments are kept; Update's state 3 calls this
			// method again with them, when the full path below can run.
			isTutorial = bIsTutorial;
			tutorialNum = nTutorialNum;
			curImage = nImage;
			
			isIcon = nIsIcon;
			iconNum = nIconNum;
			iconPos = nIconPos;
			
			forcePosition = bForcePosition;
			shouldDisplayTutorial = true;
			
			return;	//we want to do this later, since it wouldn't work
		}
		
		isIcon = nIsIcon;
		iconNum = nIconNum;
		iconPos = nIconPos;
		
		// Hides the HUD at once and hands input to moveControl.StartTutorial; EndTutorial later
		// gives control back.
		ForceHideHud();
		moveControl.StartTutorial();
		shouldDisplayTutorial = true;
		
		// When this is false a random dialog is chosen: Random.value times 100, modulo
		// randomStr.Length; with 3 strings, 0.574 gives 57.4 % 3 = 0.4, cast to index 0, so the
		// index stays below the length.
		isTutorial = bIsTutorial;
		curImage = nImage;
		
		forcePosition = bForcePosition;
		
		//Random if they request
		if (isTutorial)
			tutorialNum = nTutorialNum;
		else
			tutorialNum = ( ( int ) (Random.value * 100 % localizationText.randomStr.Length) );
		
		// Default layout for startWidth -76 and startHeight 288: head at (-76, 288), box at (180,
		// 288), text at (180, 333) in a 394 by 155 area.
		dialogHeadPos = new Rect( startWidth, startHeight, localizationText.dialogHead[curImage].width, localizationText.dialogHead[curImage].height);
		dialogBoxPos = new Rect( startWidth + 256, startHeight, dialogBox.width, dialogBox.height);
		textPos = new Rect( startWidth + 256, startHeight + 45, 394, 155);
		
		//determine where the tutorial will start at
		if (forcePosition)
			isTop = forceTopPosition;
		else
			isTop = moveControl.isInBottom();
		
		// Top placement moves all three up by 252, so the box sits at y 36 and the text at y 81.
		if (isTop)
		{
			dialogHeadPos.y -= topStartHeightAdj;
			dialogBoxPos.y -= topStartHeightAdj;
			textPos.y -= topStartHeightAdj;
		}
	}
	
	//End Tutorial
	public void EndTutorial()
	{
		// An end request during the intro is dropped, leaving shouldDisplayTutorial and any queued
		// replay in place.
		if (levelIntro)
			return;
		
		shouldDisplayTutorial = false;
		moveControl.toggleControl(true);	//give control back
	}
	
	/// <summary>
	/// Same setup as StartTutorial after its first-frame check, but calls moveControl.StartBoss and
	/// has no deferral, so it needs Start to have found moveControl already.
	/// </summary>
	public void StartBoss(bool bIsTutorial, int nTutorialNum, int nImage, bool nIsIcon, int[] nIconNum, Vector2[] nIconPos, bool bForcePosition)
	{
		isIcon = nIsIcon;
		iconNum = nIconNum;
		iconPos = nIconPos;
		
		ForceHideHud();
		moveControl.StartBoss();
		shouldDisplayTutorial = true;
		
		isTutorial = bIsTutorial;
		curImage = nImage;
		
		forcePosition = bForcePosition;
		
		//Random if they request
		if (isTutorial)
			tutorialNum = nTutorialNum;
		else
			tutorialNum = ( ( int ) (Random.value * 100 % localizationText.randomStr.Length) );
		
		dialogHeadPos = new Rect( startWidth, startHeight, localizationText.dialogHead[curImage].width, localizationText.dialogHead[curImage].height);
		dialogBoxPos = new Rect( startWidth + 256, startHeight, dialogBox.width, dialogBox.height);
		textPos = new Rect( startWidth + 256, startHeight + 45, 394, 155);
		
		//determine where the tutorial will start at
		if (forcePosition)
			isTop = forceTopPosition;
		else
			isTop = moveControl.isInBottom();
		
		if (isTop)
		{
			dialogHeadPos.y -= topStartHeightAdj;
			dialogBoxPos.y -= topStartHeightAdj;
			textPos.y -= topStartHeightAdj;
		}
	}
	
	/// <summary>
	/// Same setup again with moveControl.StartMeetGirl1 and, likewise, no deferral before the first
	/// frame.
	/// </summary>
	public void StartMeetGirl1(bool bIsTutorial, int nTutorialNum, int nImage, bool nIsIcon, int[] nIconNum, Vector2[] nIconPos, bool bForcePosition)
	{

		isIcon = nIsIcon;
		iconNum = nIconNum;
		iconPos = nIconPos;
		
		ForceHideHud();
		moveControl.StartMeetGirl1();
		shouldDisplayTutorial = true;
		
		isTutorial = bIsTutorial;
		curImage = nImage;
		
		forcePosition = bForcePosition;
		
		//Random if they request
		if (isTutorial)
			tutorialNum = nTutorialNum;
		else
			tutorialNum = ( ( int ) (Random.value * 100 % localizationText.randomStr.Length) );
		
		dialogHeadPos = new Rect( startWidth, startHeight, localizationText.dialogHead[curImage].width, localizationText.dialogHead[curImage].height);
		dialogBoxPos = new Rect( startWidth + 256, startHeight, dialogBox.width, dialogBox.height);
		textPos = new Rect( startWidth + 256, startHeight + 45, 394, 155);
		
		//determine where the tutorial will start at
		if (forcePosition)
			isTop = forceTopPosition;
		else
			isTop = moveControl.isInBottom();
		
		if (isTop)
		{
			dialogHeadPos.y -= topStartHeightAdj;
			dialogBoxPos.y -= topStartHeightAdj;
			textPos.y -= topStartHeightAdj;
		}
	}
	
	bool showBlackBars = false;
	Texture blackbars;
	
	public void OnGUI()
	{	
		// The bars are drawn first so every other element lands on top of them.
		if (showBlackBars)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackbars);
		
		if (levelIntro)
		{	
			if (introState == 0)
			{
				// The level number is drawn at full opacity; only the title below takes
				// fadePercent as its alpha.
				GUI.skin = levelIntroSkin;
			
				GUI.Label(levelNumberPos, localizationText.levelNumberStr);
				Color fadeColor = GUI.contentColor;
				fadeColor.a = fadePercent;
				GUI.contentColor = fadeColor;
				GUI.Label(levelTitlePos, localizationText.levelTitleStr);
			
				// Resetting to null returns later GUI calls to Unity's default skin.
				GUI.skin = null;
			}
		}//end if Level Intro
		else if (isPaused)
		{
			GUI.skin = pauseSkin;
			
			// menuText index 0 is the pause title and indices 1 to 3 label the three buttons in
			// order.
			GUI.Label(titlePause, localizationText.menuText[0]);
			
			PauseButtons[0].ButtonOnGui();
			GUI.Label(PauseButtons[0].GetButtonPosition(), localizationText.menuText[1]);
			PauseButtons[1].ButtonOnGui();
			GUI.Label(PauseButtons[1].GetButtonPosition(), localizationText.menuText[2]);
			PauseButtons[2].ButtonOnGui();
			GUI.Label(PauseButtons[2].GetButtonPosition(), localizationText.menuText[3]);
			
			GUI.skin = null;
		}
		else
		{	
			if (shouldDisplayTutorial)
			{
				GUI.skin = customSkin;
				
				if (isTutorial)
				{
					// Tutorial dialogs pick the head by curImage and the text by tutorialNum;
					// random dialogs use tutorialNum for both head and text.
					GUI.DrawTexture(dialogHeadPos, localizationText.dialogHead[curImage]);
					GUI.DrawTexture(dialogBoxPos, dialogBox);
					GUI.Label(textPos, localizationText.tutorial[tutorialNum]);
					
					if (isIcon) //use the icons
					{
					}
				}
				else //3 random
				{
					GUI.DrawTexture(dialogHeadPos, localizationText.randomDialogHead[tutorialNum]);
					GUI.DrawTexture(dialogBoxPos, dialogBox);
					GUI.Label(textPos, localizationText.randomStr[tutorialNum]);
				}
				
				GUI.skin = null;
			}//end if display tutorial
	
			if (isHudDisplayed)
			{
				GUI.DrawTexture(frobotIconPos, frobotIcon);
				GUI.Label(lifeStrPos, lifeStr);
		
				// selectedAltWeapon comes straight from SetWeapon and must be a valid index into
				// weaponIcons.
				GUI.DrawTexture(weaponIconPos, weaponIcons[selectedAltWeapon]);
			}
		}//end else (HUD)

	}//end OnGUI
	
	//Iventory/Upgrader - Items
	public void SetLifeHud( int value )
	{
		// Example: SetLifeHud(3) shows "x 3" beside the icon.
		lifeStr = "x " + value;
	}
	//EQUIP STUFF
	public void SetWeapon( int value )
	{
		selectedAltWeapon = value;
	}
	
	///PAUSE Method
	public Material pauseMaterial;
	public Texture  PauseTitleImage;
	/// <summary>
	/// PauseButtons and pauseButtonPositions each need at least three entries, read by index 0 to 2
	/// in Start, Update and OnGUI.
	/// </summary>
	public myButton[] PauseButtons;
	public GUISkin pauseSkin;
	public Vector2[] pauseButtonPositions;
	bool isPaused = false;
	MeshRenderer meshRender; 
	Game gameScript;
	Vector2 testCursorPos;
	//
	bool isA_Pressed = false;
	int offsetX = 0;
	int offsetY = 0;
	Rect titlePause;	
	
	public void PauseGame( bool pause )
	{
		isPaused = pause;
		// The black background doubles as the pause backdrop, using the material set at the end of
		// the intro.
		meshRender.enabled = isPaused;
	}
	
	public void SetCursorPos( Vector2 curPos)
	{
		testCursorPos = curPos;
	}
	
	public void SetAbutton ( bool pressed)
	{
		// The press stays set until another call clears it or button 0 resumes the game.
		isA_Pressed = pressed;	
	}
	
	public Texture one280x720;
	public Texture one280x800;
	public Texture one920x1080;
	public Texture one920x1200;
	
	/// <summary>
	/// Repeats Start's resolution check, choosing the same overlay texture for the same four sizes.
	/// </summary>
	public void Main()
	{
		///SCREEN FIX
		if(Screen.width == 1280 && Screen.height == 720)  
		{
			showBlackBars = true;
			blackbars = one280x720;
		}
		else if(Screen.width == 1280 && Screen.height == 800) 
		{
			showBlackBars = true;
			blackbars = one280x800;
		}
		else if(Screen.width == 1920 && Screen.height == 1080) 
		{
			showBlackBars = true;
			blackbars = one920x1080;
		}
		else if(Screen.width == 1920 && Screen.height == 1200)  
		{
			showBlackBars = true;
			blackbars = one920x1200;
		}
	}
}
