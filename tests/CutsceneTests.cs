using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The boss, cutscenes (CutsceneManager on a GirlCutscene), meeting the girl (MeetGirl1 -> FindGirl1), CutsceneEnemy,
/// and the small helpers (FPS, StartMusic, TestReflection).</summary>
public class CutsceneTests
{
	static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]")); }

	/// <summary>Steps frames until the condition holds, at most the given seconds.</summary>
	static void Until(Func<bool> condition, float seconds, string what)
	{
		for (float t = 0; !condition(); t += Time.deltaTime)
		{
			Assert.True(t < seconds, what + " did not happen within " + seconds + " s");
			Host.Step();
		}
	}

	static void Camera(Vector3 position)
	{
		GameObject cam = Scenes.Obj("Main Camera", null, position);
		cam.tag = "MainCamera";
		cam.transform.LookAt(Vector3.zero);
		Scenes.Add<Camera>(cam);
	}

	/// <summary>The girl "Paula": her clips, the hand node the reward starts from, and GirlCutscene.</summary>
	static GirlCutscene Girl(Vector3 at)
	{
		GameObject girl = Scenes.Obj("Paula", null, at);
		Scenes.Clips(girl, 0.5f, "Take 001", "dance", "handsup");
		Transform node = girl.transform;
		foreach (string part in "controller/rotation/pelvis/twist/spine/Rshoulder/Rlowerarm/Rhandrotation/Rhand".Split('/'))
			node = Scenes.Obj(part, node, at + new Vector3(0.4f, 1.2f, 0)).transform;
		return Scenes.Add<GirlCutscene>(girl);
	}

	static Step Do(STEP_TYPE type, GirlCutscene girl = null, GameObject marker = null, float wait = 0, AnimationClip clip = null)
	{
		return new Step { steps = new[] { new MiniStep { stepType = type, girlScript = girl, moveTo = marker, waitTime = wait, animClip = clip } } };
	}

	[Fact]
	public void CutsceneWaitsWalksPlaysAClipTalksWalksAgainAndTurnsToLook()
	{
		Host.Reset(Scenes.Table());
		GirlCutscene girl = null;
		Vector3 start = new Vector3(0, 0, 0), a = new Vector3(4, 0, 0), b = new Vector3(4, 0, 4), c = new Vector3(0, 0, 4);
		Host.Build(() =>
		{
			Camera(new Vector3(0, 12, -8));
			girl = Girl(start);
			CutsceneManager cutscene = Scenes.Add<CutsceneManager>(Scenes.Obj("Cutscene"));
			cutscene.manager = new Cutscene
			{
				CutsceneStep = new[]
				{
					Do(STEP_TYPE.WAIT, wait: 1),
					Do(STEP_TYPE.MOVE_TO, girl, Scenes.Obj("MarkerA", null, a)),
					Do(STEP_TYPE.ANIMATION, girl, clip: Scenes.Clip("wave", 0.5f)),
					Do(STEP_TYPE.TEXT),
					Do(STEP_TYPE.MOVE_TO, girl, Scenes.Obj("MarkerB", null, b)),
					Do(STEP_TYPE.LOOT_AT, girl, Scenes.Obj("MarkerC", null, c)),
				}
			};
		});
		List<(float time, Vector3 at, bool wave, Vector3 facing)> frames = new List<(float, Vector3, bool, Vector3)>();
		for (int i = 0; i < 300; i++)
		{
			Host.Step();
			frames.Add((Time.time, girl.transform.position, girl.animation.IsPlaying("wave"), girl.transform.forward));
		}

		// Waits its second, then walks to A over many frames, facing the way.
		int leaves = frames.FindIndex(f => f.at != start), atA = frames.FindIndex(f => f.at == a);
		Assert.InRange(frames[leaves].time, 1, 1.1f);
		Assert.True(atA - leaves > 60, "walked to A in " + (atA - leaves) + " frames");
		Play.Near(Vector3.right, frames[leaves + 30].facing);
		// The clip plays at A, after the walk and before the next one.
		int waves = frames.FindIndex(f => f.wave), leavesA = frames.FindIndex(atA, f => f.at != a);
		Assert.InRange(waves, atA + 1, leavesA - 1);
		// The second walk, to B, also takes many frames (it once ended at once with the first walk's weight).
		int atB = frames.FindIndex(f => f.at == b);
		Assert.True(atB - leavesA > 60, "walked to B in " + (atB - leavesA) + " frames");
		Play.Near(Vector3.forward, frames[leavesA + 30].facing);
		Assert.True(frames.Skip(leavesA).Take(atB - leavesA).All(f => Mathf.Abs(f.at.x - 4) < 1e-4f && f.at.z > 0 && f.at.z < 4));
		// Then she turns to look at C and stays at B.
		Play.Near(b, girl.transform.position);
		Play.Near(Vector3.left, girl.transform.forward);
		NoErrors();
	}

	static TutorialInfo Page(int text) { return new TutorialInfo { tutorialNum = text, iconNum = new int[0], iconPos = new Vector2[0] }; }

	/// <summary>Level 1 (short intro) with the girl's room to the left of the start, behind a door camera: its room
	/// trigger, MeetGirl1 with its two spots, Paula, the reward and a CutsceneEnemy with an alt launcher.</summary>
	static void MeetGirlLevel()
	{
		Host.Reset(Scenes.Table());
		Host.Build(() =>
		{
			Scenes.Level(1);
			InGameMenus menus = GameObject.Find("InGameMenus").GetComponent<InGameMenus>();
			menus.levelIntroLength = 0.5f;
			menus.localizationText.tutorial = new[] { "Hello, robot.", "Follow me.", "Take this.", "Let's dance!" };
			cameraTransition door = Scenes.Add<cameraTransition>(Scenes.Box(Scenes.Obj("GirlDoor", null, new Vector3(-3, 1, 0)), new Vector3(1, 2, 4), true).gameObject);
			door.cameraDistance = new Vector3(-14, 0, 0);
			door.botDistance = new Vector3(-8, 0, 0);
			door.botSpeed = 2;

			Transform room = Scenes.Obj("GirlRoom", null, new Vector3(-14, 0, 0)).transform;
			Scenes.Add<roomTrigger>(Scenes.Box(Scenes.Obj("RoomTrigger", room, new Vector3(-14, 1, 0)), new Vector3(10, 2, 8), true).gameObject)
				.tutorialData = new[] { Page(0), Page(1) };
			MeetGirl1 meet = Scenes.Add<MeetGirl1>(Scenes.Obj("MeetGirl1", room));
			meet.frobotMoveSpot1 = Scenes.Obj("MoveSpot1", room, new Vector3(-12, 0, 0));
			meet.frobotMoveSpot2 = Scenes.Obj("MoveSpot2", room, new Vector3(-12, 0, 3));
			meet.tutorialData = new[] { Page(2), Page(3) };
			Girl(new Vector3(-16, 0, 0));
			Scenes.Add<MeshRenderer>(Scenes.Obj("Reward", null, new Vector3(-16, 0, 0)));

			GameObject enemy = Scenes.Obj("CutsceneEnemy", room, new Vector3(-16, 0, 3));
			Scenes.Box(enemy, new Vector3(1, 2, 1), false);
			Scenes.Clips(enemy, 0.5f, "shooting");
			Transform rotation = Scenes.Obj("rotation", Scenes.Obj("controller", enemy.transform).transform, new Vector3(-16, 1.5f, 3)).transform;
			Scenes.Obj("mount0", rotation, new Vector3(-16, 1.5f, 3));
			AltRocketLauncher gun = Scenes.Add<AltRocketLauncher>(Scenes.Obj("AltRocketLauncher", Scenes.Obj("Weapons", enemy.transform).transform));
			gun.myType = TYPE.GAURD;
			gun.rocketArray = new[] { Scenes.Projectile("EnemyRocket", Scenes.Obj("EnemyProjectiles").transform) };
			Scenes.Add<CutsceneEnemy>(enemy);
		});
	}

	[Fact]
	public void MeetingTheGirlWalksInTalksTakesTheRewardDancesAndWalksOff()
	{
		MeetGirlLevel();
		GameObject player = GameObject.FindWithTag("Player"), girl = GameObject.Find("Paula"), reward = GameObject.Find("Reward");
		InGameMenus menus = GameObject.Find("InGameMenus").GetComponent<InGameMenus>();
		Host.RunFor(3.5f, 0.1f);
		Until(menus.isLevelIntroDone, 1, "the end of the level intro");

		// The player walks left into the door: the camera pans and the bot is walked into the girl's room.
		Host.Axis("Horizontal", -1);
		Until(() => player.transform.position.x < -9, 3, "the walk into the girl's room");
		Host.Axis("Horizontal", 0);
		// Once the camera is there, FindGirl1 walks the player to the first spot, faces the girl and she talks.
		Until(() => Play.Drew("Hello, robot."), 3, "the girl's first page");
		Play.Near(new Vector3(-12, 0, 0), player.transform.position, 0.01f);
		Play.Near(Vector3.left, player.transform.forward);
		Assert.False(player.GetComponent<FrobotMoveController>().detectControllable());
		Play.Click(500, 300);
		Assert.True(Play.Drew("Follow me."));
		Play.Click(500, 300);
		Assert.False(Play.Drew("Follow me."));

		// She holds the reward up in her hand; it floats to the player's hand and is gone.
		Assert.True(girl.animation.IsPlaying("handsup"));
		Transform girlHand = girl.transform.Find("controller/rotation/pelvis/twist/spine/Rshoulder/Rlowerarm/Rhandrotation/Rhand");
		Transform playerHand = player.transform.Find("controller/rotation/pelvis/twist/spine/Rshoulder/Rupperarm/Rlowerarm/Rhandrotation/Rhand");
		Until(() => reward.transform.position == girlHand.position, 1, "the reward in her hand");
		Until(() => reward.transform.position != girlHand.position, 1.5f, "the reward leaving her hand");
		Host.RunFor(1);
		Assert.InRange(Vector3.Distance(reward.transform.position, playerHand.position), 0.1f, Vector3.Distance(girlHand.position, playerHand.position) - 0.1f);
		Until(() => reward.transform.position == playerHand.position, 1.5f, "the reward in the player's hand");
		Until(() => !reward.active, 1.5f, "the reward taken");

		// MeetGirl1's own pages, then both dance and the player walks off to the second spot.
		Until(() => Play.Drew("Take this."), 0.5f, "MeetGirl1's first page");
		Play.Click(500, 300);
		Assert.True(Play.Drew("Let's dance!"));
		Play.Click(500, 300);
		Assert.True(girl.animation.IsPlaying("dance"));
		Assert.True(player.animation.IsPlaying("victory"));
		Until(() => player.transform.position == new Vector3(-12, 0, 3), 2, "the walk off");
		Play.Near(Vector3.forward, player.transform.forward);

		// Asked to, the CutsceneEnemy fires its alt weapon from its mount, which it holds turned -90 about x
		// (its local up then points along world -z, and the launcher fires along -up).
		GameObject enemy = GameObject.Find("CutsceneEnemy");
		Rocket shot = GameObject.Find("EnemyRocket").GetComponent<Rocket>();
		enemy.SendMessage("AttackPlayer");
		Assert.False(shot.isDead());
		Play.Near(enemy.transform.Find("controller/rotation/mount0").position, shot.transform.position);
		Play.Near(new Vector3(0, 0, 6), shot.velocity);
		Host.Step();
		Assert.True(shot.transform.position.z > 3.05f);
		NoErrors();
	}

	[Fact]
	public void FpsShowsTheFrameRateMusicStartsAfterTheFirstFrameAndReflectionRaysBounceOffWalls()
	{
		Host.Reset(Scenes.Table());
		AudioSource music = null;
		Host.Build(() =>
		{
			GameObject fps = Scenes.Obj("FPS", null, new Vector3(0.05f, 0.95f, 0));
			Scenes.Add<GUIText>(fps);
			Scenes.Add<FPS>(fps);

			music = Scenes.Add<AudioSource>(Scenes.Obj("Music"));
			music.clip = new AudioClip { name = "music", length = 60 };
			music.playOnAwake = false;
			Scenes.Add<StartMusic>(music.gameObject);
			Scenes.Add<FirstFrameProbe>(music.gameObject).music = music;

			// The turret fires its ray at 45 degrees into a U of walls: it bounces off the right wall, the back
			// wall and ends on the left one.
			GameObject turret = Scenes.Obj("Turret", null, new Vector3(0, 1, 0));
			Transform node = turret.transform;
			foreach (string part in "base01/start01/all/rotation/mount0".Split('/')) node = Scenes.Obj(part, node, new Vector3(0, 1, 0)).transform;
			node.rotation = Quaternion.Euler(90, 45, 0);
			Scenes.Add<TestReflection>(turret);
			Scenes.Box(Scenes.Obj("RightWall", null, new Vector3(3.5f, 1, 3)), new Vector3(1, 2, 10), false);
			Scenes.Box(Scenes.Obj("BackWall", null, new Vector3(0, 1, 6.5f)), new Vector3(8, 2, 1), false);
			Scenes.Box(Scenes.Obj("LeftWall", null, new Vector3(-3.5f, 1, 3)), new Vector3(1, 2, 10), false);
		});
		Host.Step();
		Assert.False(music.gameObject.GetComponent<FirstFrameProbe>().playingInFirstFrame);
		Assert.True(music.isPlaying);

		Host.RunFor(0.55f);
		Assert.True(Play.Drew("60.00"));
		// The count is an average over each half second: the first one at 30 frames a second mixes both rates.
		Host.RunFor(1.05f, 1 / 30f);
		Assert.True(Play.Drew("30.00"));
		NoErrors();
	}

	[Fact]
	public void BossPatrolsFiresAnswersEachHitAndDiesOnTheThird()
	{
		GameObject boss = null, guard = null;
		EnemyTests.Level(new Vector3(0, 0, 9), () =>
		{
			InGameMenus menus = GameObject.Find("InGameMenus").GetComponent<InGameMenus>();
			menus.levelIntroLength = menus.levelIntroFadeDelay = 0;
			GameObject.Find("Enemy").GetComponent<EnemyHealthController>().isInvincible = true;
			// The wall takes the boss's and the guard's shots at the player.
			EnemyTests.Wall(10.5f);
			guard = EnemyTests.Guard(new Vector3(4, 0, 13));
			guard.GetComponent<EnemyHealthController>().isInvincible = true;
			boss = Scenes.Body("brobot", EnemyTests.room, new Vector3(-3, 0, 13), "controller/rotation");
			Transform rotation = boss.transform.Find("controller/rotation");
			for (int i = 1; i <= 4; i++)
				Scenes.Obj("mount" + i, rotation, rotation.position + new Vector3(i - 2.5f, 0, 0)).transform.localRotation = Quaternion.Euler(180, 0, 0);
			UnityEngine.Object.DestroyImmediate(boss.GetComponent<EnemyHealthController>());
			Scenes.Add<BrobotHealthController>(boss);
			Scenes.Clips(boss, 0.5f, "shoot", "hit");
			Scenes.Missiles(boss, TYPE.GAURD, 6);
			Brobot ai = Scenes.Add<Brobot>(boss);
			ai.pathPoints = new[] { Scenes.Obj("BossPath", EnemyTests.room, new Vector3(3, 0, 13)), Scenes.Obj("BossPath", EnemyTests.room, new Vector3(-3, 0, 13)) };
			ai.teleportEffect = Scenes.Effect("BossTeleport", EnemyTests.room);
			ai.tutorialData = new[] { new TutorialInfo { tutorialNum = 1 }, new TutorialInfo { tutorialNum = 2, imageIndex = 1 } };
			ai.myMaterial = new[] { new Material { name = "body" }, new Material { name = "skin" }, new Material { name = "flash" } };
			Scenes.Add<EnemyDisableControler>(boss);
		});
		float closed = EnemyTests.DoorHalfX;
		Host.RunFor(1.5f);
		Assert.True(EnemyTests.Shown(boss));
		Assert.True(boss.transform.position.x > -2);
		Assert.Contains("[log] Fire Rocket", Host.Log);

		for (int hit = 1; hit <= 3; hit++)
		{
			int shots = Host.Log.Count(l => l == "[log] FireMultiShot"), rockets = Host.Log.Count(l => l == "[log] FOUND ROCKET");
			// A second hit while the hit clip plays does not count.
			boss.SendMessage("ApplyDamage", 42);
			boss.SendMessage("ApplyDamage", 42);
			Assert.Equal(3 - hit, boss.GetComponent<BrobotHealthController>().hitPoints);
			Host.Step();
			Assert.True(boss.animation.IsPlaying("hit"));
			if (hit == 3) break;
			Assert.Equal("flash", boss.GetComponentInChildren<MeshRenderer>().sharedMaterial.name);
			Host.RunFor(0.9f);
			Assert.Equal("body", boss.GetComponentInChildren<MeshRenderer>().sharedMaterial.name);
			Assert.Equal(shots + 1, Host.Log.Count(l => l == "[log] FireMultiShot"));
			Assert.True(Host.Log.Count(l => l == "[log] FOUND ROCKET") >= rockets + 3);
		}
		Assert.True(boss.GetComponent<BrobotHealthController>().dead);

		// The boss dialogue shows once the level intro is over; each click pages it.
		Host.RunFor(1);
		Assert.True(Play.Drew("Click to fire."));
		Play.Click(500, 400);
		Assert.True(Play.Drew("Press E to carry."));
		Play.Click(500, 400);
		Assert.False(Play.Drew("Press E to carry."));

		float aim = EnemyTests.Aim(guard);
		Host.RunFor(1.5f);
		Assert.Equal(GameObject.Find("SpawnSpot").transform.position, boss.transform.position);
		Assert.False(EnemyTests.Shown(boss));
		Assert.True(EnemyTests.DoorHalfX < closed - 1);
		Assert.Equal(aim, EnemyTests.Aim(guard));
		NoErrors();
	}

	/// <summary>Notes whether the music was playing yet in the first frame's LateUpdate.</summary>
	class FirstFrameProbe : MonoBehaviour
	{
		public AudioSource music;
		public bool? playingInFirstFrame;
		void LateUpdate() { if (playingInFirstFrame == null) playingInFirstFrame = music.isPlaying; }
	}
}
