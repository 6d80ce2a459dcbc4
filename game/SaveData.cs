using UnityEngine;
using System;
using System.IO;
/************************************************************
* @file 	SaveData.cs
*
* @brief   holds the game data
* 	
************************************************************/

[System.Serializable]
public class SaveData : MonoBehaviour
{
	private int CURRENT_VERSION = 2;
	
	static int currentProfile = 0;

	// stores state of game
	private int dataArraySize = 88 * sizeof(int);
	static int[] intSaveData;

	// stores actual values
	private byte[] byteSaveData;

	// frobots save data
	private string FrobotData;

	// the save file, in the working directory
	private const string saveFileName = "SaveData.sav";

	public string[] comText;
	
	static int curLoadedLevel = 0;
	
	public void Awake()
	{
		
		
		// allocate array of ints
		intSaveData = new int[dataArraySize/4];

		// initialize game
		StartGame();

		// a save from an earlier run replaces the defaults
		LoadState();

		// keep it alive if we're switching scenes
		DontDestroyOnLoad(this);

		// switch to main menu
		// this allows us to take the save data from a new game with an exit.
		Application.LoadLevel("MainMenu");
	}
	
	// starts a new game
	public void StartGame()
	{
		// new game
		this.SetDefaultData();
	}
	
	// saves state of game
	public void SaveState()
	{	
		byteSaveData = new byte[dataArraySize];
		ConvertIntToByte();
		File.WriteAllBytes(saveFileName, byteSaveData);
	}
	
	// loads state of game
	public void LoadState( )
	{
		if (File.Exists(saveFileName))
		{
			byteSaveData = File.ReadAllBytes(saveFileName);
			ConvertByteToInt();
		}
	}
	
	//Removes the save data file, if it exists
	public void deleteFile()
	{
		if (File.Exists(saveFileName))
			File.Delete(saveFileName);
	}
	
	// converts byte array to integer array
	public void ConvertByteToInt()
	{
		int index = 0;
		int byteOffset = 0;
		
		index = 0;
		while (index < intSaveData.Length)
		{
			byteOffset = index*4;
			
			// The bytes are big-endian: the first byte of each group of four is the most
			// significant. byteSaveData must be at least 4 times the int count.
			intSaveData[index] = (byteSaveData[byteOffset]   << 24)|
								  (byteSaveData[byteOffset+1] << 16)|
								  (byteSaveData[byteOffset+2] << 8)|
								   byteSaveData[byteOffset+3];
			index++;
		}
	}
	
	// converts integer array to byte array
	public void ConvertIntToByte()
	{
		int byteIndex = 0;
		int intIndex = 0;
		
		intIndex = 0;
		while (intIndex < intSaveData.Length)
		{
			byteIndex = intIndex*4;
			
			// This is the reverse of ConvertByteToInt, splitting each int into four big-endian
			// bytes.
			byteSaveData[byteIndex] = (byte)((intSaveData[intIndex] & 0xFF000000) >> 24);
			++byteIndex;
			byteSaveData[byteIndex] = (byte)((intSaveData[intIndex] & 0x00FF0000) >> 16);
			++byteIndex;
			byteSaveData[byteIndex] = (byte)((intSaveData[intIndex] & 0x0000FF00) >> 8);
			++byteIndex;
			byteSaveData[byteIndex] = (byte)(intSaveData[intIndex] & 0x000000FF);
			
			intIndex++;
		}
	}
	
	
	//////////////////////////
	//	SAVE DATA MANAGEMENT
	//
	// anything after this is in support of javascript
	

	//intSaveData[0] - version
	//intSaveData[1] - profile 1 => current level
	//intSaveData[2] - profile 2 => current level
	//intSaveData[3] - profile 3 => current level
	//intSaveData[4:28] - profile 1 => completion times for levels 1 - 25
	//intSaveData[29:53] - profile 2 => completion times for levels 1 - 25
	//intSaveData[54:78] - profile 3 => completion times for levels 1 - 25
	//intSaveData[79] - profile 1 => hairpick bits
	//intSaveData[80] - profile 2 => hairpick bits
	//intSaveData[81] - profile 3 => hairpick bits
	//intSaveData[82] - profile 1 => unlock bits
	//intSaveData[83] - profile 2 => unlock bits
	//intSaveData[84] - profile 3 => unlock bits
	
	public void SetDefaultData()
	{
		// initialize each int in the array
		for(int i = 0; i < intSaveData.Length; ++i)
			intSaveData[i] = 0;
		
		// Slot 0 holds the data version. Profiles are numbered 1 to 3, and profile 0 matches no
		// slots.
		intSaveData[0] = CURRENT_VERSION;
		
		// SetLevelUnlocked only writes for the current profile, so each profile is selected in
		// turn and then 0 is restored.
		currentProfile = 1;
		SetLevelUnlocked(0);
		
		currentProfile = 2;
		SetLevelUnlocked(0);
		
		currentProfile = 3;
		SetLevelUnlocked(0);
		
		currentProfile = 0;
	}
	
	public static void SetCurrentProfile(int curProfile)	{ currentProfile = curProfile; }
	public static int GetCurrentProfile()					{ return currentProfile;}
	public static void UnlockLevels(){
		for(int i = 0; i < 25; i++)
			SetLevelUnlocked(i);
	}
	
	//////////////////////////
	//	WHEN EXITING THE GAME
	public static void SetCurrentLevel(int curLevel)
	{
		// When the profile is 0 or out of range, setters do nothing and getters return 0.
		if (currentProfile == 1)		intSaveData[1] = curLevel;
		else if (currentProfile == 2)	intSaveData[2] = curLevel;
		else if (currentProfile == 3)	intSaveData[3] = curLevel;
	}
	
	public static int GetCurrentLevel()
	{
		int retVal = 0;
		if (currentProfile == 1)		retVal = intSaveData[1];
		else if (currentProfile == 2)	retVal = intSaveData[2];
		else if (currentProfile == 3)	retVal = intSaveData[3];
		return retVal;
	}
	
	public static void SetLevelTime(int levelNum, int timeFinished)
	{
		// Levels are numbered from 1. Level 1 of profile 1 is index 4, and level 25 is 28.
		levelNum--;
		
		// this is horrible code for something that I just found would work. I wish I knew of a better way.
		if (currentProfile == 1){
			// A stored 0 means no time yet. Otherwise only a faster time replaces it, so the best
			// time is kept.
			if (intSaveData[4 + levelNum] == 0){
				intSaveData[4 + levelNum] = timeFinished;
			}
			else if (intSaveData[4 + levelNum] > timeFinished)
			{
				intSaveData[4 + levelNum] = timeFinished;
			}
		}
		else if (currentProfile == 2){
			if (intSaveData[29 + levelNum] == 0){
				intSaveData[29 + levelNum] = timeFinished;
			}
			else if (intSaveData[29 + levelNum] > timeFinished)
			{
				intSaveData[29 + levelNum] = timeFinished;
			}
		}
		else if (currentProfile == 3){
			if (intSaveData[54 + levelNum] == 0){
				intSaveData[54 + levelNum] = timeFinished;
			}
			else if (intSaveData[54 + levelNum] > timeFinished)
			{
				intSaveData[54 + levelNum] = timeFinished;
			}
		}
	}
	
	public static int GetLevelTime(int levelNum)
	{
		levelNum--;
		// this is horrible code for something that I just found would work. I wish I knew of a better way.
		int retVal = 0;
		if (currentProfile == 1)			retVal = intSaveData[4 + levelNum];
		else if (currentProfile == 2)		retVal = intSaveData[29 + levelNum];
		else if (currentProfile == 3)		retVal = intSaveData[54 + levelNum];
		return retVal;
	}
	
	
	public static bool GetLevelLocked(int levelNum)
	{
		bool retVal = false;
		if (currentProfile == 1){
			// Every valid profile gives the same answer: true for levels below 4, false otherwise.
			if (levelNum < 4)
				retVal = true;
			else
				retVal = false;
		}
		else if (currentProfile == 2){
			if (levelNum < 4)
				retVal = true;
			else
				retVal = false;
		}
		else if (currentProfile == 3){
			if (levelNum < 4)
				retVal = true;
			else
				retVal = false;
		}
		
		return retVal;
	}
	public static void LoadLevel(int levelNum)		{ curLoadedLevel = levelNum; }
	public static int GetLoadLevel()		{ return curLoadedLevel; }
	public static void LoadNextLevel()		{ curLoadedLevel++; }
	// locking and unlocking
	public static void SetLevelUnlocked(int levelNum)
	{
		if (currentProfile == 1)
		{
			// Unlocks the level after levelNum: level 0 sets bit 1 (value 2).
			intSaveData[82] = intSaveData[82] | (1 << (levelNum+1)); 
		}
		else if (currentProfile == 2)
		{
			intSaveData[83] = intSaveData[83] | (1 << (levelNum+1)); 
		}
		else if (currentProfile == 3)
		{
			intSaveData[84] = intSaveData[84] | (1 << (levelNum+1)); 
		}
	}
	
	// hairpicks
	public static bool GetHairpick(int levelNum)
	{
		bool retVal = false;
		if (currentProfile == 1)
		{
			// Bit n of the profile's word marks level n's hairpick, which allows levels 0 to 31.
			retVal = ((intSaveData[79] & (1 << levelNum)) != 0);
		}
		else if (currentProfile == 2)
		{
			retVal = ((intSaveData[80] & (1 << levelNum)) != 0);
		}
		else if (currentProfile == 3)
		{
			retVal = ((intSaveData[81] & (1 << levelNum)) != 0);
		}
		return retVal;
	}
	public static void SetHairpick(int levelNum)
	{
		if (currentProfile == 1)
		{
			intSaveData[79] = intSaveData[79] | (1 << levelNum); 
		}
		else if (currentProfile == 2)
		{
			intSaveData[80] = intSaveData[80] | (1 << levelNum); 
		}
		else if (currentProfile == 3)
		{
			intSaveData[81] = intSaveData[81] | (1 << levelNum); 
		}
	}
	
	public void Main (){ } //needed to make UnityScript treat these as "classes"
}
