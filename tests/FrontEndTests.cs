/*
 * Drives the boot, logo, main menu, profile and level-select screens through the Host and Play
 * helpers, and checks the SaveData rules the menus rely on. Most tests call Play.Start("boot") and
 * take one Host.Step, so MainMenu is loaded before any click is sent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FrontEndTests
{
	[Fact]
	public void BootSetsDefaultsAndKeepsSaveDataIntoMainMenu()
	{
		Play.Start("boot");
		Host.Step();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("SaveGameData"));
		Assert.Null(GameObject.Find("Logo"));
		// SaveInts exposes the raw save array. After a fresh boot, VERSION holds 2 and the three
		// ints starting at LEVELS1 each hold 2.
		int[] data = Play.SaveInts();
		Assert.Equal(2, data[(int)FROBOT_DATA.VERSION]);
		Assert.Equal(new[] { 2, 2, 2 }, data.Skip((int)FROBOT_DATA.LEVELS1).Take(3));
	}

	[Fact]
	public void LogoOpensMainMenuAfterItsDelayOrAtOnceOnAClick()
	{
		Host.Reset(Scenes.Table());
		Host.Build(() => Scenes.Logo());
		// By 0.9 s logo1 is drawn and by 1.1 s logo2 is drawn, with no level loaded yet. By 2.1 s
		// MainMenu is loaded.
		Host.RunFor(0.9f);
		Assert.True(Play.Drew("logo1"));
		Host.RunFor(0.2f);
		Assert.True(Play.Drew("logo2"));
		Assert.Null(Application.loadedLevelName);
		Host.RunFor(1.0f);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Host.Reset(Scenes.Table());
		Host.Build(() => Scenes.Logo());
		Host.Step();
		// A click one frame in skips the wait.
		Play.Click(10, 10);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuGoesThroughProfileAndLevelSelect()
	{
		Play.Start("boot");
		Host.Step();
		SaveData.SetCurrentProfile(2);
		SaveData.SetCurrentLevel(7);
		SaveData.SetLevelTime(1, 125);
		SaveData.SetLevelTime(2, 100);
		SaveData.SetHairpick(1);
		// Progress is set up for profile 2 and then profile 0 is made current, so the later click
		// on profile1 is what makes 2 current again.
		SaveData.SetCurrentProfile(0);

		Play.ClickOn("main0");
		Assert.True(Play.Drew("profile2"));
		Play.ClickOn("profile1");
		Assert.Equal(2, SaveData.GetCurrentProfile());
		Assert.True(Play.Drew("Page 2"));
		// arrow0 steps back and wraps, from page 2 to 1 and then to 5. arrow1 steps forward from 5
		// round to 1, which gives five pages.
		Play.ClickOn("arrow0");
		Play.ClickOn("arrow0");
		Assert.True(Play.Drew("Page 5"));
		Play.ClickOn("arrow1");
		Assert.True(Play.Drew("Page 1"));
		// Level 1's 125 s is 2 × 60 + 5, so it shows as 02:05.
		Assert.True(Play.Drew("02:05"));
		Assert.True(Play.Drew("hairpick0"));
		Assert.False(Play.Drew("hairpick1"));
		Assert.False(Play.Drew("target0"));
		Assert.True(Play.Drew("target1"));

		SaveData.LoadLevel(3);
		Host.Press(KeyCode.Minus);
		Assert.NotEqual(0, Play.SaveInts()[(int)FROBOT_DATA.LEVELS2] & (1 << 4));

		// slot3 starts no loading but slot1 does. Three frames later the load level is 2, so the
		// slot names count from zero.
		Play.ClickOn("slot3");
		Assert.False(Play.Drew("Loading"));
		Play.ClickOn("slot1");
		Assert.True(Play.Drew("Loading"));
		Host.Run(3);
		Assert.Equal(2, SaveData.GetLoadLevel());
		Assert.Contains(Host.Log, l => l.Contains("level2"));
	}

	[Theory]
	[InlineData(5, "Page 1")]
	[InlineData(25, "Page 5")]
	public void LevelSelectOpensOnThePageHoldingTheCurrentLevel(int level, string page)
	{
		Play.Start("boot");
		Host.Step();
		SaveData.SetCurrentProfile(1);
		SaveData.SetCurrentLevel(level);
		Play.ClickOn("main0");
		Play.ClickOn("profile0");
		Assert.True(Play.Drew(page));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void RightClickGoesBackAndEscapeQuits()
	{
		Play.Start("boot");
		Host.Step();
		Play.ClickOn("main0");
		Play.ClickOn("profile0");
		Assert.True(Play.Drew("Page 1"));
		Play.Click(5, 5, 1);
		Assert.True(Play.Drew("profile2"));
		Play.Click(5, 5, 1);
		Assert.True(Play.Drew("main0"));
		Assert.False(Play.Drew("profile2"));
		Host.Press(KeyCode.Escape);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void SaveRulesKeepTheBestTimePerProfile()
	{
		Play.Start("boot");
		SaveData.SetCurrentProfile(1);
		Assert.Equal(0, SaveData.GetLevelTime(3));
		SaveData.SetLevelTime(3, 80);
		SaveData.SetLevelTime(3, 95);
		// 95 is slower than 80 and is dropped; 60 is faster and replaces it.
		Assert.Equal(80, SaveData.GetLevelTime(3));
		SaveData.SetLevelTime(3, 60);
		Assert.Equal(60, SaveData.GetLevelTime(3));
		SaveData.SetHairpick(3);
		Assert.True(SaveData.GetHairpick(3));
		Assert.False(SaveData.GetHairpick(2));

		SaveData.SetCurrentProfile(0);
		SaveData.SetLevelTime(4, 50);
		SaveData.SetHairpick(4);
		Assert.Equal(0, SaveData.GetLevelTime(3));
		// Profile 0 keeps nothing. 50 appears nowhere in the save ints, and its hairpick bit for
		// level 4 (1 << 4 = 16) stays clear.
		Assert.DoesNotContain(50, Play.SaveInts());
		Assert.Equal(0, Play.SaveInts()[(int)FROBOT_DATA.HAIRPICK1] & (1 << 4));
	}

	[Fact]
	public void EndMenuReturnsToSceneZeroAfterFifteenSeconds()
	{
		Play.Start("endMenu");
		// The return to boot happens between 14.8 s and 15.2 s.
		Host.RunFor(14.8f);
		Assert.Equal("endMenu", Application.loadedLevelName);
		Assert.DoesNotContain("[scene] boot", Host.Log);
		Host.RunFor(0.4f);
		Assert.Contains("[scene] boot", Host.Log);
	}
}
