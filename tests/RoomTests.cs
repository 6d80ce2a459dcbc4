using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Rooms, doors and the moving parts of a level, played in level1 with the parts built in.</summary>
public class RoomTests
{
	static GameObject frobot;

	/// <summary>Loads level1, builds the extras into it and plays through the level intro until the
	/// player has control.</summary>
	static void Level(Action extras, bool intro = true)
	{
		Play.Start("level1");
		Host.Build(extras);
		frobot = GameObject.FindWithTag("Player");
		if (intro) Host.RunFor(7.2f, 0.1f);
	}

	/// <summary>Walks the player along an axis ("Vertical" +z) until the test holds.</summary>
	static void Walk(string axis, float value, Func<bool> until, int frames = 300)
	{
		Host.Axis(axis, value);
		for (int i = 0; i < frames && !until(); i++) Host.Step();
		Host.Axis(axis, 0);
		Assert.True(until(), "walked " + frames + " frames to " + frobot.transform.position);
	}

	/// <summary>The player steps to a spot: the frame's physics step reports what it enters and leaves, the
	/// next frame shows what that did.</summary>
	static void Put(Vector3 position) { frobot.transform.position = position; Host.Run(2); }

	[Fact]
	public void RoomWakesWhenThePlayerWalksInAndSleepsHalfASecondAfterLeaving()
	{
		Transform hall = null;
		Level(() => { hall = Scenes.RoomArea("Hall", new Vector3(0, 0, 6), new Vector3(6, 2, 4)).transform.parent; Scenes.RoomContents(hall); });
		EnemyAiGaurd guard = hall.GetComponentInChildren<EnemyAiGaurd>();
		Renderer guardLook = guard.GetComponentInChildren<MeshRenderer>();
		FunkInhibitor funk = hall.GetComponentInChildren<FunkInhibitor>();
		Transform lift = hall.Find("Lift"), pacer = hall.Find("Pacer");
		Vector3 liftAt = lift.position, pacerAt = pacer.position;
		Assert.False(guard.enabled || guardLook.enabled || funk.effects[0].emit);

		Walk("Vertical", 1, () => frobot.transform.position.z > 3.6f);
		Host.Step();
		Assert.True(guard.enabled && guardLook.enabled);
		Assert.True(funk.animation.isPlaying && funk.effects[0].emit);
		Host.RunFor(0.6f);
		Assert.True(lift.position.y > liftAt.y + 0.4f, "lift at " + lift.position);
		Play.Near(pacerAt + new Vector3(0, 0, 1), pacer.position);
		Host.RunFor(1);
		Play.Near(pacerAt, pacer.position);

		Walk("Vertical", -1, () => frobot.transform.position.z < 3.4f);
		Host.RunFor(0.4f);
		Assert.True(guard.enabled && funk.turnedOn);
		Host.RunFor(0.15f);
		Assert.False(guard.enabled || guardLook.enabled);
		Assert.False(funk.animation.isPlaying || funk.effects[0].emit);
		// A pace under way runs to its end, then nothing moves.
		Host.RunFor(0.4f);
		Vector3 liftStop = lift.position, pacerStop = pacer.position;
		Host.RunFor(0.6f);
		Assert.Equal(liftStop, lift.position);
		Assert.Equal(pacerStop, pacer.position);
	}

	[Fact]
	public void TutorialRoomStartsItsPagesAfterTheSpawnAClickPagesThemAndF1ReplaysThem()
	{
		Level(() => Scenes.RoomArea("Classroom", Vector3.zero, new Vector3(6, 2, 6),
			new TutorialInfo { tutorialNum = 0, imageIndex = 0 }, new TutorialInfo { tutorialNum = 1, imageIndex = 1 }), false);
		Game game = GameObject.Find("Game").GetComponent<Game>();
		FrobotMoveController player = frobot.GetComponent<FrobotMoveController>();
		Host.RunFor(0.2f);
		Assert.False(game.isEnemyPaused());
		Host.RunFor(0.1f);
		Assert.True(game.isEnemyPaused());
		Host.RunFor(7.2f, 0.1f);
		Host.Step();
		Assert.True(Play.Drew("Move with the arrow keys.") && Play.Drew("head0"));
		Assert.False(player.detectControllable());

		Play.Click(500, 300);
		Assert.True(Play.Drew("Click to fire.") && Play.Drew("head1"));
		Assert.False(Play.Drew("Move with the arrow keys."));
		Play.Click(500, 300);
		Assert.False(Play.Drew("Click to fire."));
		Assert.False(game.isEnemyPaused());
		Assert.True(player.detectControllable());

		Host.Press(KeyCode.F1);
		Assert.True(Play.Drew("Move with the arrow keys."));
		Assert.True(game.isEnemyPaused());
		Assert.False(player.detectControllable());
	}

	[Fact]
	public void DoorTriggerMovesCameraAndBotIntoTheNextRoomAndRespawnsItsEnemies()
	{
		Transform hall = null;
		Level(() =>
		{
			hall = Scenes.RoomArea("Hall", new Vector3(0, 0, 7), new Vector3(6, 2, 4)).transform.parent;
			Scenes.RoomContents(hall);
			Scenes.DoorTrigger(new Vector3(0, 1, 2), new Vector3(0, 0, 6), new Vector3(0, 0, 4));
		});
		Game game = GameObject.Find("Game").GetComponent<Game>();
		FrobotMoveController player = frobot.GetComponent<FrobotMoveController>();
		Camera cam = Camera.main;
		Transform turret = hall.GetComponentInChildren<EnemyHealthController>().transform;
		Vector3 camAt = cam.transform.position, turretAt = turret.position;
		float size = cam.orthographicSize;
		turret.position += new Vector3(0, 0, -2);
		// A rocket fired off to the left is still in flight when the player reaches the door.
		Play.Click(100, 384);
		Rocket rocket = UnityEngine.Object.FindObjectsOfType(typeof(Rocket)).Cast<Rocket>().Single(r => r.velocity != Vector3.zero);
		Walk("Vertical", 1, () => frobot.transform.position.z > 0.6f);
		Assert.NotEqual(Vector3.zero, rocket.velocity);

		Walk("Vertical", 1, () => !player.detectControllable());
		Vector3 botAt = frobot.transform.position;
		Assert.Equal(Vector3.zero, rocket.velocity);
		Assert.True(game.isEnemyPaused());
		Host.RunFor(0.5f);
		Assert.True(game.isEnemyPaused());
		Assert.InRange(cam.transform.position.z, camAt.z + 1, camAt.z + 5);
		Assert.InRange(cam.orthographicSize, 6.8f, size - 0.1f);
		Assert.InRange(frobot.transform.position.z, botAt.z + 1, botAt.z + 3);
		Host.RunFor(0.6f);
		Play.Near(camAt + new Vector3(0, 0, 6), cam.transform.position);
		Assert.Equal(6.7f, cam.orthographicSize);
		Play.Near(botAt + new Vector3(0, 0, 4), frobot.transform.position);
		Assert.Equal(frobot.transform.position, (Vector3)typeof(PlayerHealthController).GetField("respawnPoint", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frobot.GetComponent<PlayerHealthController>()));
		Assert.Equal(turretAt, turret.position);
		Assert.False(game.isEnemyPaused());
		Assert.True(player.detectControllable());
	}

	[Fact]
	public void SwitchDoorsOpenOnceEnoughSwitchesAreCountedAndCloseWhenTheLastIsLeft()
	{
		Component[] plain = null, puzzle = null;
		Level(() =>
		{
			GameObject light = Scenes.LightPrefab();
			Transform room = Scenes.SwitchRoom<doorOpenCount>("SwitchRoom", new Vector3(-10, 0, 6)).transform;
			plain = new[] { -12, -8 }.Select(x =>
			{
				doorScript s = Scenes.Switch<doorScript>(room, 4, new Vector3(x, 0, 2));
				s.requisiteTriggers = 2; s.toggleDeactivate = false; s.doorDistance = new Vector3(2, 0, 0); s.doorSpeed = 2; s.generatorLightPrefab = light;
				return s;
			}).ToArray();
			room = Scenes.SwitchRoom<doorPuzzleCount>("PuzzleRoom", new Vector3(10, 0, 6)).transform;
			puzzle = new[] { 8, 12 }.Select(x =>
			{
				doorPuzzle s = Scenes.Switch<doorPuzzle>(room, 2, new Vector3(x, 0, 2));
				s.requisiteTriggers = 2; s.toggleDeactivate = false; s.doorDistance = new Vector3(2, 0, 0); s.doorSpeed = 2; s.generatorLightPrefab = light;
				s.trigObjPositive = room.Find("DoorObj/TrigObjPos").gameObject;
				s.trigObjNegative = room.Find("DoorObj/TrigObjNeg").gameObject;
				return s;
			}).ToArray();
		});
		foreach (Component[] switches in new[] { plain, puzzle })
		{
			Transform left = switches[0].transform.root.Find((switches == plain ? "SwitchRoom" : "PuzzleRoom") + "/DoorObj/TrigObjPos");
			Transform right = left.parent.Find("TrigObjNeg");
			Vector3 leftAt = left.position, rightAt = right.position;
			// The first switch lights and is counted (on both switches), the door stays shut.
			Put(switches[0].transform.position);
			Host.RunFor(0.6f);
			Assert.NotNull(switches[0].transform.Find("Light(Clone)"));
			Play.Near(leftAt, left.position);
			// With the count one short, the second switch opens the door.
			Put(switches[1].transform.position);
			Host.RunFor(0.6f);
			Play.Near(leftAt - new Vector3(2, 0, 0), left.position);
			Play.Near(rightAt + new Vector3(2, 0, 0), right.position);
			Put(Vector3.zero);
			Host.RunFor(0.6f);
			Play.Near(leftAt, left.position);
			Play.Near(rightAt, right.position);
			Assert.Null(switches[1].transform.Find("Light(Clone)"));
		}
	}

	[Fact]
	public void SwitchDoorIgnoresCarriedThingsAndAStayOpenDoorStaysOpenWhenLeft()
	{
		doorScript pad = null;
		Level(() =>
		{
			pad = Scenes.Switch<doorScript>(Scenes.SwitchRoom<doorOpenCount>("SwitchRoom", new Vector3(-10, 0, 6)).transform, 4, new Vector3(-10, 0, 2));
			pad.stayOpen = true; pad.doorDistance = new Vector3(2, 0, 0); pad.doorSpeed = 2;
		});
		Transform left = GameObject.Find("SwitchRoom").transform.Find("DoorObj/TrigObjPos");
		Vector3 leftAt = left.position;
		Host.Build(() => Scenes.Crate(new Vector3(-10, 0.5f, 2)).tag = "Carryable");
		Host.RunFor(0.6f);
		Play.Near(leftAt, left.position);
		Put(new Vector3(-10, 0, 2.5f));
		Put(Vector3.zero);
		Host.RunFor(0.6f);
		Play.Near(leftAt - new Vector3(2, 0, 0), left.position);
	}

	[Fact]
	public void PlatformsPacersWallsAndFansMoveOnTheirOwnAndPlatformsHoldWhileEnemiesArePaused()
	{
		PlatformMover ferry = null;
		Level(() => Scenes.RoomArea("Yard", Vector3.zero, new Vector3(6, 2, 6)));
		Host.Build(() => ferry = Scenes.Platform("Ferry", null, new Vector3(-8, 0, -6), new Vector3(-8, 0, -2), true));
		Transform platform = ferry.transform;
		Host.RunFor(0.3f);
		Assert.InRange(platform.position.z, -5, -4.6f);

		Host.Press(KeyCode.F1);
		Assert.True(Play.Drew("Hello!") || Play.Drew("Onward!"));
		Vector3 held = platform.position;
		Host.RunFor(0.5f);
		Assert.Equal(held, platform.position);
		Play.Click(500, 300);
		float far = platform.position.z;
		for (int i = 0; i < 60; i++) { Host.Step(); far = Mathf.Max(far, platform.position.z); }
		Assert.Equal(-2, far, 3);
		Assert.True(platform.position.z < -3, "the platform turned back at " + platform.position);

		Transform fan = null, wall = null, pendulum = null, pacer = null;
		GameObject light = null;
		Host.Build(() =>
		{
			light = Scenes.LightPrefab();
			fan = Scenes.Add<rot>(Scenes.Obj("Fan", null, new Vector3(4, 1, -8))).transform;
			wall = Scenes.Block("FireWall", new Vector3(-4, 0.5f, -8)).transform;
			InstantiateWallOFire spout = Scenes.Add<InstantiateWallOFire>(Scenes.Obj("FireSpout", null, new Vector3(-4, 0.5f, -12)));
			spout.obj = wall.gameObject;
			spout.dist = new Vector3(0, 0, 2);
			pendulum = Scenes.Block("Pendulum", new Vector3(8, 0.5f, -3)).transform;
			paceScriptGenerator generator = Scenes.Add<paceScriptGenerator>(Scenes.Block("PaceGenerator", new Vector3(8, 0.5f, -6)));
			generator.obj = pendulum.gameObject;
			generator.dist = new Vector3(1, 0, 0);
			generator.duration1 = 0.5f;
			generator.duration2 = 1;
			generator.lightPrefab = light;
			generator.lightPost = Scenes.Obj("LightPost", null, new Vector3(10, 0, -6));
			pacer = generator.transform;
			Scenes.Crate(new Vector3(8, 2, -6));
		});
		Vector3 pendulumAt = pendulum.position;
		Host.RunFor(0.5f);
		Transform copy = GameObject.Find("FireWall(Clone)").transform;
		Assert.InRange(copy.position.z, -11.5f, -7.5f);
		Assert.InRange(fan.eulerAngles.y, 48, 52);
		Host.RunFor(0.7f);
		Play.Near(wall.position + new Vector3(0, 0, 2), copy.position);
		Play.Near(pendulumAt + new Vector3(1, 0, 0), pendulum.position);
		Assert.NotNull(pacer.Find("Light(Clone)"));
		Assert.NotNull(GameObject.Find("LightPost").transform.Find("Light(Clone)"));
		Host.RunFor(1);
		Play.Near(pendulumAt, pendulum.position);
	}

	[Fact]
	public void PadsMoveLiftTeleportAndRunMachinesWhenThePlayerStepsOnThem()
	{
		moveScript pad = null;
		placeScript placer = null;
		teleportTrigger1 teleport = null;
		machineTrigger1 machine = null;
		Transform gate = null;
		Level(() =>
		{
			pad = Scenes.Pad<moveScript>("MovePad", new Vector3(-8, 0, -6));
			pad.obj = Scenes.Block("Bridge", new Vector3(-8, 0.5f, -9));
			pad.dist = new Vector3(0, 2, 0);
			pad.duration1 = 0.35f;
			placer = Scenes.Pad<placeScript>("PlacePad", new Vector3(-4, 0, -6));
			placer.obj = Scenes.Block("Stair", new Vector3(-4, 0.5f, -9)).transform;
			placer.destination1 = new Vector3(-4, 1.5f, -9);
			placer.duration1 = 0.5f;
			teleport = Scenes.Pad<teleportTrigger1>("Teleporter", new Vector3(4, 0, -6));
			teleport.destination = Scenes.Obj("TeleportTarget", null, new Vector3(12, 0, -14)).transform;
			machine = Scenes.Machine(new Vector3(8, 0, -6));
			moveScriptGenerator generator = Scenes.Add<moveScriptGenerator>(Scenes.Block("Generator", new Vector3(0, 0.5f, -12)));
			generator.obj = Scenes.Block("Gate", new Vector3(0, 0.5f, -15));
			generator.dist = new Vector3(2, 0, 0);
			generator.lightPrefab = Scenes.LightPrefab();
			gate = generator.obj.transform;
		});
		Transform bridge = pad.obj.transform;
		Vector3 bridgeAt = bridge.position;
		Put(new Vector3(-8, 0, -6));
		Host.RunFor(0.6f);
		Play.Near(bridgeAt + new Vector3(0, 2, 0), bridge.position);
		// Leaving turns the pad round: the next step sends the bridge back.
		Put(new Vector3(-6, 0, -3));
		Put(new Vector3(-8, 0, -6));
		Host.RunFor(0.6f);
		Play.Near(bridgeAt, bridge.position);

		Put(new Vector3(-4, 0, -6));
		Host.RunFor(0.8f);
		Play.Near(new Vector3(-4, 1.5f, -9), placer.obj.position);

		Put(new Vector3(4, 0, -6));
		Play.Near(new Vector3(12, 0, -14), new Vector3(frobot.transform.position.x, 0, frobot.transform.position.z));

		Transform arm = machine.room.transform.Find("MachineArm");
		Put(new Vector3(8, 0, -6));
		Quaternion turned = arm.rotation;
		Host.RunFor(0.5f);
		Assert.InRange(Quaternion.Angle(turned, arm.rotation), 19, 22);
		Put(new Vector3(8, 0, 0));
		Host.Step();
		turned = arm.rotation;
		Host.RunFor(0.5f);
		Assert.Equal(turned, arm.rotation);

		Vector3 gateAt = gate.position;
		Host.Build(() => Scenes.Crate(new Vector3(0, 2, -12)));
		Host.RunFor(0.5f);
		Transform generatorAt = GameObject.Find("Generator").transform;
		Assert.NotNull(generatorAt.Find("Light(Clone)"));
		Assert.InRange(gate.position.x, gateAt.x + 0.1f, gateAt.x + 1.9f);
		Host.RunFor(1.1f);
		Play.Near(gateAt + new Vector3(2, 0, 0), gate.position);
		Assert.Null(generatorAt.Find("Light(Clone)"));
	}

	[Fact]
	public void HairpickIsSavedForTheProfileAndTutorialZonesShowWhileThePlayerIsInside()
	{
		Play.Start("boot");
		Host.Step();
		SaveData.SetCurrentProfile(1);
		SaveData.LoadLevel(2);
		Host.Load("level2");
		Host.Step();
		Collectable hairpick = null;
		Host.Build(() =>
		{
			hairpick = Scenes.Hairpick(new Vector3(-6, 0, -6));
			Scenes.TutorialZone(new Vector3(6, 0, -6), "Generators open doors.");
			Scenes.CrateWarning(new Vector3(0, 0, -8));
		});
		frobot = GameObject.FindWithTag("Player");
		Host.RunFor(7.2f, 0.1f);

		Put(new Vector3(-6, 0, -6));
		Assert.True(SaveData.GetHairpick(2));
		Assert.False(SaveData.GetHairpick(1));
		Assert.True(hairpick.transform.position.y < -90);

		Put(new Vector3(6, 0, -6));
		Assert.True(Play.Drew("generatortutorial") && Play.Drew("Generators open doors."));
		Put(new Vector3(0, 0, -8));
		Assert.False(Play.Drew("generatortutorial"));
		Assert.True(Play.Drew("boxwarning") && Play.Drew("Look Out For The Box!"));
		Put(new Vector3(0, 0, 0));
		Assert.False(Play.Drew("boxwarning"));

		Host.Reset(Scenes.Table());
		Host.Load("boot");
		SaveData.SetCurrentProfile(1);
		Assert.True(SaveData.GetHairpick(2));
		SaveData.SetCurrentProfile(2);
		Assert.False(SaveData.GetHairpick(2));
	}
}
