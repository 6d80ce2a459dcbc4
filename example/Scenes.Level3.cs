using UnityEngine;

/// <summary>
/// level3's own parts, a corridor of rooms walled on both sides, entered from the spawn (+z):
/// Room1 with its enemy and door (z 8-16); a door camera into the boss room (z 20-30: the boss "brobot" on its
/// path, an invincible guard the boss's death silences, a cover wall, its door at z 30.5); a door camera into
/// the girl's room (z 35-45: Paula's cutscene, MeetGirl1 with the reward, a CutsceneEnemy, the exit whose
/// trigger the walk-off ends in). Beside the spawn: the music, the FPS counter and a TestReflection turret in
/// a U of walls.
/// </summary>
public static partial class Scenes
{
	static void Level3()
	{
		Room();
		Crate(new Vector3(2, 0.5f, 0));
		Box(Obj("Floor3", null, new Vector3(0, -0.5f, 55)), new Vector3(60, 1, 30), false);
		Level3Texts();
		Level3Walls();
		BossRoom();
		GirlRoom();
		Level3Helpers();
	}

	/// <summary>level3's dialogue: the boss's last words (0-1), Paula's (2-3), MeetGirl1's (4-5).</summary>
	static void Level3Texts()
	{
		GameObject.Find("InGameMenus").GetComponent<Localization>().tutorial = new[]
		{
			"You win this time, little robot.", "My doors are open. Go on.",
			"Hello, robot.", "Follow me.", "Take this.", "Let's dance!",
		};
	}

	static TutorialInfo Level3Page(int text, int head) { return new TutorialInfo { tutorialNum = text, imageIndex = head, iconNum = new int[0], iconPos = new Vector2[0] }; }

	static GameObject Level3Wall(string name, Vector3 centre, Vector3 size)
	{
		GameObject wall = Box(Obj(name, null, centre), size, false).gameObject;
		Add<MeshRenderer>(wall);
		return wall;
	}

	/// <summary>The corridor's sides (x ±7.5, z 8-50), its end, and the walls beside Room1's and the boss room's doors.</summary>
	static void Level3Walls()
	{
		Level3Wall("WallLeft", new Vector3(-7.5f, 1.5f, 29), new Vector3(1, 3, 42));
		Level3Wall("WallRight", new Vector3(7.5f, 1.5f, 29), new Vector3(1, 3, 42));
		Level3Wall("WallEnd", new Vector3(0, 1.5f, 50), new Vector3(14, 3, 1));
		foreach (float z in new[] { 16f, 30.5f })
		{
			Level3Wall("DoorWall", new Vector3(-5, 1.5f, z), new Vector3(4, 3, 0.5f));
			Level3Wall("DoorWall", new Vector3(5, 1.5f, z), new Vector3(4, 3, 0.5f));
		}
	}

	/// <summary>The boss room behind a door camera: the boss on a two-point path (blasts hurt it, as the player's
	/// missiles and mines; a rocket hit does not), an invincible guard, a wall to hide behind, and the door the
	/// boss's death opens.</summary>
	static void BossRoom()
	{
		DoorTrigger(new Vector3(0, 1, 18), new Vector3(0, 0, 25), new Vector3(0, 0, 4)).botSpeed = 2;
		Transform room = RoomArea("BossRoom", new Vector3(0, 0, 25), new Vector3(14, 2, 10)).transform.parent;
		Obj("Enemies", room);
		Level3Wall("CoverWall", new Vector3(0, 1.5f, 22.5f), new Vector3(8, 3, 0.4f));
		BossBrobot(room, new Vector3(-3, 0, 27.5f));
		// Invincible: only the boss holds the door, and its death stops the guard shooting.
		GameObject guard = Guard(room, new Vector3(-5, 0, 29));
		guard.name = "BossGuard";
		guard.GetComponent<EnemyHealthController>().isInvincible = true;
		Door(room, new Vector3(0, 0, 30.5f));
	}

	/// <summary>The boss "brobot" in its group under the room's Enemies (its health looks three levels up for the
	/// doors): its rig with mount0-4, hidden until the room wakes it, its missiles, clips and last words.</summary>
	static GameObject BossBrobot(Transform room, Vector3 at)
	{
		GameObject group = Obj("brobotGroup", room.Find("Enemies"));
		GameObject boss = Obj("brobot", group.transform, at);
		boss.tag = "Enemy";
		boss.layer = 8;
		Add<CharacterController>(boss).center = new Vector3(0, 1, 0);
		Add<AudioSource>(boss);
		GameObject controller = Obj("controller", boss.transform, at + Vector3.up);
		Add<SkinnedMeshRenderer>(controller);
		Transform rotation = Obj("rotation", controller.transform, at + Vector3.up).transform;
		Add<MeshRenderer>(rotation.gameObject);
		// The rotation node is tilted -90 on x: the mounts are turned over so their up runs along the barrel.
		for (int i = 0; i <= 4; i++)
			Obj("mount" + i, rotation, rotation.position + new Vector3(i == 0 ? 0 : i - 2.5f, 0, 0)).transform.localRotation = Quaternion.Euler(180, 0, 0);
		Clips(boss, 0.5f, "hit");
		// A shot every 3 s: delayFireTime 1 after the 2 s shoot clip.
		Clips(boss, 2, "shoot");
		Add<BrobotHealthController>(boss);
		Missiles(boss, TYPE.GAURD, 6);
		Brobot ai = Add<Brobot>(boss);
		ai.pathPoints = new[] { Obj("BossPath", room, at + new Vector3(6, 0, 0)), Obj("BossPath", room, at) };
		ai.teleportEffect = Effect("BossTeleport", room);
		ai.tutorialData = new[] { Level3Page(0, 1), Level3Page(1, 1) };
		ai.myMaterial = new[] { new Material { name = "body" }, new Material { name = "skin" }, new Material { name = "flash" } };
		Add<EnemyDisableControler>(boss);
		return boss;
	}

	/// <summary>The girl's room behind a door camera: Paula walks her cutscene; MeetGirl1 walks the player up to
	/// her (her pages), takes the reward, dances (its pages) and walks the player off into the exit.</summary>
	static void GirlRoom()
	{
		DoorTrigger(new Vector3(0, 1, 33), new Vector3(0, 0, 15), new Vector3(0, 0, 5)).botSpeed = 2;
		Transform room = RoomArea("GirlRoom", new Vector3(0, 0, 40), new Vector3(14, 2, 10), Level3Page(2, 0), Level3Page(3, 0)).transform.parent;
		MeetGirl1 meet = Add<MeetGirl1>(Obj("MeetGirl1", room));
		meet.frobotMoveSpot1 = Obj("MoveSpot1", room, new Vector3(2, 0, 42));
		meet.frobotMoveSpot2 = Obj("MoveSpot2", room, new Vector3(2, 0, 46));
		meet.tutorialData = new[] { Level3Page(4, 0), Level3Page(5, 0) };
		GirlCutscene girl = Paula(room, new Vector3(-4, 0, 38));
		Add<MeshRenderer>(Obj("Reward", room, girl.transform.position));
		// Paula waits, walks over, waves, walks up and turns to look across the room.
		CutsceneManager cutscene = Add<CutsceneManager>(Obj("Cutscene", room));
		cutscene.manager = new Cutscene
		{
			CutsceneStep = new[]
			{
				CutsceneDo(STEP_TYPE.WAIT, wait: 1),
				CutsceneDo(STEP_TYPE.MOVE_TO, girl, Obj("MarkerA", room, new Vector3(0, 0, 38))),
				CutsceneDo(STEP_TYPE.ANIMATION, girl, clip: Clip("wave", 0.5f)),
				CutsceneDo(STEP_TYPE.TEXT),
				CutsceneDo(STEP_TYPE.MOVE_TO, girl, Obj("MarkerB", room, new Vector3(0, 0, 42))),
				CutsceneDo(STEP_TYPE.LOOT_AT, girl, Obj("MarkerC", room, new Vector3(-4, 0, 42))),
			}
		};
		CutsceneShooter(room, new Vector3(-5, 0, 44));
		Exit(new Vector3(2, 0, 46));
	}

	static Step CutsceneDo(STEP_TYPE type, GirlCutscene girl = null, GameObject marker = null, float wait = 0, AnimationClip clip = null)
	{
		return new Step { steps = new[] { new MiniStep { stepType = type, girlScript = girl, moveTo = marker, waitTime = wait, animClip = clip } } };
	}

	/// <summary>The girl "Paula": her clips, the hand node the reward starts from, and GirlCutscene.</summary>
	static GirlCutscene Paula(Transform room, Vector3 at)
	{
		GameObject girl = Obj("Paula", room, at);
		Clips(girl, 0.5f, "Take 001", "dance", "handsup");
		Transform node = girl.transform;
		foreach (string part in "controller/rotation/pelvis/twist/spine/Rshoulder/Rlowerarm/Rhandrotation/Rhand".Split('/'))
			node = Obj(part, node, at + new Vector3(0.4f, 1.2f, 0)).transform;
		Add<SkinnedMeshRenderer>(girl.transform.GetChild(0).gameObject);
		return Add<GirlCutscene>(girl);
	}

	/// <summary>An enemy for cutscenes: it fires its alt launcher when told "AttackPlayer".</summary>
	static void CutsceneShooter(Transform room, Vector3 at)
	{
		GameObject enemy = Obj("CutsceneEnemy", room, at);
		Box(enemy, new Vector3(1, 2, 1), false);
		Clips(enemy, 0.5f, "shooting");
		Transform rotation = Obj("rotation", Obj("controller", enemy.transform).transform, at + new Vector3(0, 1.5f, 0)).transform;
		Add<MeshRenderer>(rotation.gameObject);
		Obj("mount0", rotation, rotation.position);
		AltRocketLauncher gun = Add<AltRocketLauncher>(Obj("AltRocketLauncher", Obj("Weapons", enemy.transform).transform));
		gun.myType = TYPE.GAURD;
		gun.rocketArray = new[] { Projectile("CutsceneEnemyRocket", room) };
		Add<CutsceneEnemy>(enemy);
	}

	/// <summary>The level's music, the FPS counter, and a TestReflection turret whose debug ray bounces in a U of walls.</summary>
	static void Level3Helpers()
	{
		AudioSource music = Add<AudioSource>(Obj("Music"));
		music.clip = new AudioClip { name = "music", length = 60 };
		music.loop = true;
		music.playOnAwake = false;
		Add<StartMusic>(music.gameObject);

		GameObject fps = Obj("FPS", null, new Vector3(0.05f, 0.95f, 0));
		Add<GUIText>(fps);
		Add<FPS>(fps);

		Vector3 at = new Vector3(-12, 1, 2);
		GameObject turret = Obj("ReflectionTurret", null, at);
		Transform node = turret.transform;
		foreach (string part in "base01/start01/all/rotation/mount0".Split('/')) node = Obj(part, node, at).transform;
		node.rotation = Quaternion.Euler(90, 45, 0);
		Add<MeshRenderer>(node.parent.gameObject);
		Add<TestReflection>(turret);
		Level3Wall("ReflectionRight", at + new Vector3(3.5f, 0, 3), new Vector3(1, 2, 10));
		Level3Wall("ReflectionBack", at + new Vector3(0, 0, 6.5f), new Vector3(8, 2, 1));
		Level3Wall("ReflectionLeft", at + new Vector3(-3.5f, 0, 3), new Vector3(1, 2, 10));
	}
}
