/*
 * Checks that a saved best time survives a fresh boot, and that deleting the file brings back
 * blank, version 2 data.
 */
using UnityEngine;
using Xunit;

public class SaveFileTests
{
	static SaveData Boot()
	{
		Host.Reset(Scenes.Table());
		Host.Load("boot");
		return GameObject.Find("SaveGameData").GetComponent<SaveData>();
	}

	[Fact]
	public void ProgressSurvivesAFreshBootUntilTheFileIsDeleted()
	{
		Play.Start("boot");
		SaveData save = GameObject.Find("SaveGameData").GetComponent<SaveData>();
		SaveData.SetCurrentProfile(1);
		SaveData.SetLevelTime(1, 90);
		save.SaveState();

		// 30 is lower, so it would replace 90 in memory. Reading 90 after the reboot shows boot
		// loaded the file.
		SaveData.SetLevelTime(1, 30);
		save = Boot();
		SaveData.SetCurrentProfile(1);
		Assert.Equal(90, SaveData.GetLevelTime(1));

		save.deleteFile();
		Boot();
		SaveData.SetCurrentProfile(1);
		Assert.Equal(0, SaveData.GetLevelTime(1));
		Assert.Equal(2, Play.SaveInts()[(int)FROBOT_DATA.VERSION]);
	}
}
