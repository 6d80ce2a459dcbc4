/*
 * Plays levels 1 to 3 by booting, loading a level as the menu does, letting the intro run out, and
 * then driving keys, axes and the mouse. Each test checks what the GUI draws, where the player is
 * and which scenes load. Host's draw list and log grow across a whole test, so counts such as
 * Loads cover every load since boot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The levels: level flow (Game), the in-level GUI, the player's moves and the level exit.</summary>
public class LevelTests
{
	/// <summary>Boots with profile 1, loads level n as the menu does, lets setup change the fresh scene before
	/// it starts, then plays the intro until control is handed back (in steps of 0.1 s).</summary>
	static FrobotMoveController Level(int n, float intro = 7.5f, System.Action setup = null)
	{
		Play.Start("boot");
		Host.Step();
		SaveData.SetCurrentProfile(1);
		SaveData.LoadLevel(n);
		Host.Load("level" + n);
		setup?.Invoke();
		Host.RunFor(intro, 0.1f);
		return GameObject.FindWithTag("Player").GetComponent<FrobotMoveController>();
	}

	static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	static Rect DrawnAt(string textOrTexture) { return Host.Draws.Last(d => d.text == textOrTexture || d.texture == textOrTexture).rect; }
	static int Loads(string scene) { return Host.Log.Count(l => l == "[scene] " + scene); }
	static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]")); }

	/// <summary>Points the mouse at the middle of a drawn texture, lets the cursor follow, and clicks.</summary>
	static void ClickOn(string texture)
	{
		Rect r = DrawnAt(texture);
		// GUI rects count y from the top and Host.Mouse counts it from the bottom, hence
		// Screen.height minus the centre's y.
		Host.Mouse(r.x + r.width / 2, Screen.height - (r.y + r.height / 2));
		Host.Step();
		Play.ClickOn(texture);
	}

	[Fact]
	public void PauseStopsTimeAndTheTimerAndNextLevelSavesTheTimeUnlocksAndLoadsLevel2()
	{
		FrobotMoveController player = Level(1);
		Assert.True(player.detectControllable());
		Host.Press(KeyCode.Escape);
		Assert.Equal(0, Time.timeScale);
		Assert.False(player.detectControllable());
		Assert.True(Play.Drew("Paused") && Play.Drew("pausebutton0") && Play.Drew("Resume"));
		float paused = Time.time;
		Host.Run(120);
		Assert.Equal(paused, Time.time);

		ClickOn("pausebutton0");
		Assert.Equal(1, Time.timeScale);
		Assert.True(player.detectControllable());
		Assert.False(Play.Drew("Paused"));
		Host.RunFor(1);
		// Alpha9 ends the level. The 7.5 s intro plus 1 s of play is 8.5 s, and 8 is expected; the
		// 120 paused frames add nothing.
		Host.Press(KeyCode.Alpha9);
		Assert.Equal(8, SaveData.GetLevelTime(1));
		Assert.NotEqual(0, Play.SaveInts()[(int)FROBOT_DATA.LEVELS1] & (1 << 2));
		Assert.True(System.IO.File.Exists(Play.SaveFile));
		Assert.Equal(2, SaveData.GetLoadLevel());
		Assert.Equal("level2", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void PauseMenuRestartReloadsTheLevelAndExitGoesToTheMainMenu()
	{
		Level(1);
		Host.Press(KeyCode.Escape);
		ClickOn("pausebutton1");
		// Restart is a second load of level1 and sets timeScale back to 1. Exit is checked the
		// same way after a fresh intro.
		Assert.Equal(2, Loads("level1"));
		Assert.Equal(1, Time.timeScale);

		Host.RunFor(7.5f, 0.1f);
		Host.Press(KeyCode.Escape);
		ClickOn("pausebutton2");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void EachDeathTakesALifeAndTheLevelReloadsWhenNoneAreLeft()
	{
		Level(1);
		Assert.True(Play.Drew("x 5"));
		// Lives start at 5. Each pass waits 0.5 s for the counter to drop, then 4 s for the
		// respawn. After five deaths level1 has still loaded once; the sixth hit reloads it within
		// a frame.
		for (int death = 1; death <= 5; death++)
		{
			Player.SendMessage("ApplyDamage", 1);
			Host.RunFor(0.5f, 0.1f);
			Assert.True(Play.Drew("x " + (5 - death)));
			Host.RunFor(4, 0.1f);
		}
		Assert.Equal(1, Loads("level1"));
		Player.SendMessage("ApplyDamage", 1);
		Host.Step();
		Assert.Equal(2, Loads("level1"));
		NoErrors();
	}

	[Fact]
	public void IntroShowsTheLevelThenRespawnsThePlayerAndHandsControlBack()
	{
		// The player waits at the spawn spot through the intro and is respawned where the level placed it.
		FrobotMoveController player = Level(2, 0.5f, () => GameObject.Find("SpawnSpot").transform.position = new Vector3(0, 0, -3));
		// After the 0.5 s run the title is drawn and the subtitle's alpha is 0. The subtitle fades
		// in by 3 s, and the title is gone by 4.5 s. The player is at the origin by 6.5 s but
		// still locked, and has control by 7.5 s.
		Assert.True(Play.Drew("Level 2"));
		Assert.Equal(0, Host.Draws.Last(d => d.text == "Second Wind").color.a);
		Assert.Equal(new Vector3(0, 0, -3), Player.transform.position);
		Host.RunFor(2.5f, 0.1f);
		Assert.True(Host.Draws.Last(d => d.text == "Second Wind").color.a > 0);
		Assert.False(player.detectControllable());
		Host.RunFor(1.5f, 0.1f);
		Assert.False(Play.Drew("Level 2"));
		Assert.True(GameObject.Find("PlayerRespawnParticles").particleEmitter.particleCount > 0);
		Host.RunFor(2, 0.1f);
		Assert.Equal(Vector3.zero, Player.transform.position);
		Assert.False(player.detectControllable());
		Host.RunFor(1, 0.1f);
		Assert.True(player.detectControllable());
		Host.Mouse(300, 200);
		Host.Step();
		// The 32-pixel crosshair is centred on the mouse, so x is 300 − 16 = 284. The y of 552,
		// counted from the top, fits 768 − 200 − 16.
		Assert.Equal(new Rect(284, 552, 32, 32), DrawnAt("crosshair"));
		NoErrors();
	}

	[Fact]
	public void HudSlidesOutOnInputAndBackInThenShowsTheChosenWeapon()
	{
		Level(1);
		Host.RunFor(0.6f);
		Assert.Equal(16, DrawnAt("lifeicon").y);
		Assert.True(Play.Drew("x 5") && Play.Drew("weapon0"));
		Host.Axis("Horizontal", 1);
		Host.RunFor(0.3f);
		Assert.True(DrawnAt("lifeicon").y < 16);
		Host.RunFor(0.3f);
		Assert.False(Play.Drew("lifeicon"));
		Host.Axis("Horizontal", 0);
		// After input stops, the HUD stays hidden for at least 2.8 s and is back at y 16 by 3.6 s.
		Host.RunFor(2.8f);
		Assert.False(Play.Drew("lifeicon"));
		Host.RunFor(0.8f);
		Assert.Equal(16, DrawnAt("lifeicon").y);
		Host.Press(KeyCode.Alpha2);
		Assert.True(Play.Drew("weapon1"));
		Assert.False(Play.Drew("weapon0"));
		NoErrors();
	}

	[Fact]
	public void InARoomF1ShowsATutorialBoxThatAClickCloses()
	{
		FrobotMoveController player = Level(1);
		// Four seconds of forward walking take the player into a room where F1 has a tutorial to
		// show.
		Host.Axis("Vertical", 1);
		Host.RunFor(4);
		Host.Axis("Vertical", 0);
		Host.Press(KeyCode.F1);
		Assert.True(Play.Drew("dialogbox"));
		Assert.Contains(Host.Draws, d => d.text == "Hello!" || d.text == "Onward!");
		Assert.False(player.detectControllable());
		Host.RunFor(3);
		Play.Click(500, 500);
		Assert.False(Play.Drew("dialogbox"));
		Assert.True(player.detectControllable());
		// The level timer stood still while the tutorial was up: 7.5 s intro and 4 s walk.
		Host.Press(KeyCode.Alpha9);
		Assert.Equal(11, SaveData.GetLevelTime(1));
		NoErrors();
	}

	[Fact]
	public void VerticalAxisMovesAlongTheCamerasFlatForwardAndTurnsThePlayerTowardIt()
	{
		Level(1);
		// Turning the camera −90° about the up axis points its flat forward along −x. Forward
		// input should then carry the player west while z stays near 0.
		Camera.main.transform.RotateAround(Vector3.zero, Vector3.up, -90);
		Host.Axis("Vertical", 1);
		Host.RunFor(1);
		Vector3 p = Player.transform.position;
		Assert.True(p.x < -1.5f && Mathf.Abs(p.z) < 0.5f, "moved to " + p);
		Assert.True(Vector3.Angle(Vector3.left, Player.transform.forward) < 1, "faces " + Player.transform.forward);
		Assert.True(Player.GetComponent<FrobotMoveController>().IsGrounded());
		Assert.Equal(0, p.y, 2);
		NoErrors();
	}

	[Fact]
	public void SpaceDashesFartherThanWalkingInTheSameTime()
	{
		Level(1);
		Host.Axis("Vertical", 1);
		Host.RunFor(1);
		float start = Player.transform.position.z;
		Host.Run(20);
		float walked = Player.transform.position.z - start;
		start = Player.transform.position.z;
		// Both spans are 20 frames: 20 frames of walking, then one frame with Space held and 19
		// more. The dash must cover more than twice the walk.
		Host.Key(KeyCode.Space, true);
		Host.Step();
		Host.Key(KeyCode.Space, false);
		Host.Run(19);
		float dashed = Player.transform.position.z - start;
		Assert.True(dashed > walked * 2, "dashed " + dashed + ", walked " + walked);
		Assert.True(GameObject.Find("roboHustleParticles").particleEmitter.particleCount > 0);
		NoErrors();
	}

	[Fact]
	public void TheTurretFollowsTheMouseAndEPicksUpTheCrateInReachAndDropsItAgain()
	{
		Level(1);
		Transform turret = Player.transform.Find("controller/rotation");
		Transform mount = turret.Find("mount0");
		Play.PointAt(turret.position + new Vector3(4, 0, 0));
		Host.Run(10);
		Assert.Equal(90, turret.eulerAngles.y, 0);

		GameObject crate = GameObject.Find("Crate");
		// At the spawn, E finds no crate in reach. After 1 s of walking right the player is near x
		// 1, and the next E picks the crate up.
		Host.Press(KeyCode.E);
		Assert.Null(crate.transform.parent);
		Host.Axis("Horizontal", 1);
		Host.RunFor(1);
		Host.Axis("Horizontal", 0);
		Assert.InRange(Player.transform.position.x, 0.9f, 1.1f);
		Host.Press(KeyCode.E);
		Assert.Equal(mount, crate.transform.parent);
		Assert.True(crate.transform.position.y > 1.5f);
		// While carried, the crate is kinematic and a trigger. Dropping it restores physics, and
		// after 1.5 s it settles with its centre about 0.5 up.
		Assert.True(crate.rigidbody.isKinematic && crate.collider.isTrigger);
		Host.Press(KeyCode.E);
		Assert.Null(crate.transform.parent);
		Assert.False(crate.rigidbody.isKinematic || crate.collider.isTrigger);
		Host.RunFor(1.5f);
		Assert.Equal(0.5f, crate.transform.position.y, 1);
		NoErrors();
	}

	[Fact]
	public void ARocketKillsRoom1sEnemyAndTheWalkThroughItsDoorIntoTheExitCelebratesTeleportsAndLoadsTheNextLevel()
	{
		FrobotMoveController player = Level(1);
		EnemyHealthController enemy = GameObject.Find("Enemy").GetComponent<EnemyHealthController>();
		Renderer blast = GameObject.Find("EnemyBlast").renderer;
		Assert.False(blast.enabled);
		// West of the door, in Room1: the room wakes and shows its blast, and the wall beside the door holds the player.
		Player.transform.position = new Vector3(-5.5f, 0, 15);
		Host.Axis("Vertical", 1);
		Host.RunFor(2, 1 / 30f);
		Host.Axis("Vertical", 0);
		Assert.InRange(Player.transform.position.z, 15, 16);
		Assert.True(blast.enabled);
		Player.transform.position = new Vector3(0, 0, 12);
		Play.PointAt(enemy.transform.position);
		Host.Step();
		Host.MouseButton(0, true);
		Host.Step();
		Host.MouseButton(0, false);
		Host.RunFor(3, 1 / 30f);
		Assert.True(enemy.dead);
		Assert.False(blast.enabled);
		Host.Axis("Vertical", 1);
		// This allows up to 900 frames of 1/30 s, which is 30 s, to walk through the door into the
		// exit.
		for (int i = 0; i < 900 && !player.IAmExitingLevel(); i++) Host.Step(1 / 30f);
		Assert.True(player.IAmExitingLevel());
		Host.RunFor(0.5f);
		Host.Axis("Vertical", 0);
		Host.RunFor(0.7f);
		// 1.2 s after reaching the exit the player is centred on PlatformCentre within 1 mm.
		// Victory then plays, and teleport particles follow 0.6 s later. The player is at y 25
		// after another 0.3 s, and level2 loads within the next 0.5 s.
		Assert.True(Vector3.Distance(GameObject.Find("PlatformCentre").transform.position, Player.transform.position) < 1e-3f);
		Host.Run(3);
		Assert.True(Player.animation.IsPlaying("victory"));
		Host.RunFor(0.6f);
		Assert.True(GameObject.Find("teleportParticles").particleEmitter.particleCount > 0);
		Host.RunFor(0.3f);
		Assert.Equal(25, Player.transform.position.y);
		Assert.Equal(0, Loads("level2"));
		Host.RunFor(0.5f);
		Assert.Equal(1, Loads("level2"));
		Assert.Equal(2, SaveData.GetLoadLevel());
		NoErrors();
	}

	[Fact]
	public void Room1sBlastSheetAnimatesAgainWhenThePlayerComesBackIntoTheRoom()
	{
		Level(1);
		Renderer blast = GameObject.Find("EnemyBlast").renderer;
		// In Room1, out of it until the room sleeps, and back in.
		Player.transform.position = new Vector3(-4, 0, 10);
		Host.RunFor(0.5f);
		Player.transform.position = new Vector3(-4, 0, 4);
		Host.RunFor(0.8f);
		Assert.False(blast.enabled);
		Player.transform.position = new Vector3(-4, 0, 10);
		Host.Run(2);
		Assert.True(blast.enabled);
		Vector2 frame = blast.material.GetTextureOffset("_MainTex");
		Host.RunFor(0.1f);
		Assert.NotEqual(frame, blast.material.GetTextureOffset("_MainTex"));
		NoErrors();
	}

	[Fact]
	public void GuiTestShowsItsLoadingTextureOnAClickThenGoesOnAfterLevel3ToTheEndMenu()
	{
		// The setup adds a GUItest centred in the viewport with a 128 × 64 inset and uses a 1 s
		// intro. Its MenuTex and LoadingTex are the textures checked below.
		Level(3, 1, () => Host.Build(() =>
		{
			GameObject go = Scenes.Obj("GUItest", null, new Vector3(0.5f, 0.5f, 0));
			Scenes.Add<GUITexture>(go).pixelInset = new Rect(-64, -32, 128, 64);
			GUItest test = Scenes.Add<GUItest>(go);
			test.MenuTex = Scenes.Tex("comic", 128, 64);
			test.LoadingTex = Scenes.Tex("loading", 128, 64);
		}));
		Assert.True(Play.Drew("comic"));
		Play.Click(500, 400);
		Assert.True(Play.Drew("loading"));
		Assert.Equal(0, Loads("endMenu"));
		Host.RunFor(0.3f);
		Assert.Equal(1, Loads("endMenu"));
		Assert.Equal(4, SaveData.GetLoadLevel());
		NoErrors();
	}
}
