using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rooms, doors and the moving parts of a level, played in level1's east wing, Yard and Works.</summary>
public class RoomTests
{
	static GameObject frobot;

	/// <summary>Loads level1 and plays through the level intro until the player has control.</summary>
	static void Level(bool intro = true)
	{
		Play.Start("level1");
		frobot = GameObject.FindWithTag("Player");
		if (intro) Host.RunFor(7.2f, 0.1f);
	}

	static Transform Find(string name) { return GameObject.Find(name).transform; }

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

	/// <summary>Puts the camera over the player and points the mouse at a world point; the turret turns to it.</summary>
	static void Face(Vector3 point)
	{
		Camera.main.transform.position = frobot.transform.position + new Vector3(0, 12, -8);
		Play.PointAt(point);
		Host.Run(10);
	}

	[Fact]
	public void AShotFiredInARoomEndsAtTheRoomsEdge()
	{
		Level();
		Rocket rocket = GameObject.FindWithTag("Gun").GetComponent<RocketLauncher>().rocketArray[0];
		// In the Hall (x 13..19), fired east.
		Put(new Vector3(16, 0, 13));
		Face(new Vector3(24, 0, 13));
		Host.MouseButton(0, true);
		Host.Step();
		Host.MouseButton(0, false);
		float farthest = 0;
		for (int i = 0; i < 120 && !rocket.isDead(); i++) { Host.Step(); farthest = Mathf.Max(farthest, rocket.transform.position.x); }
		Assert.True(rocket.isDead());
		Assert.InRange(farthest, 18.5f, 19.5f);
	}

	[Fact]
	public void TheDepotsKeyPickedUpWithECarriedAndDroppedOnTheVaultsLockOpensTheVaultsDoor()
	{
		Level();
		Transform key = Find("KeyObject"), vault = Find("Vault"), lockAt = vault.Find("Lock"), door = vault.Find("EnemyDoor/DoorObj/TrigObjPos");
		Vector3 doorAt = door.position;
		// West of the key, facing it: mount0 is in reach.
		Put(new Vector3(key.position.x - 0.85f, 0, key.position.z));
		Face(key.position);
		Host.Press(KeyCode.E);
		Assert.Equal(frobot.transform.Find("controller/rotation/mount0"), key.parent);
		// Carried to 1.2 west of the Lock, facing east, and dropped: it falls onto the Lock, which opens the door.
		Put(new Vector3(lockAt.position.x - 1.2f, 0, lockAt.position.z));
		Face(lockAt.position + new Vector3(3, 0, 0));
		Host.Press(KeyCode.E);
		Assert.Null(key.parent);
		Host.RunFor(1);
		Play.Near(lockAt.position, key.position);
		Host.RunFor(1.5f);
		Assert.True(door.position.x < doorAt.x - 1, "door at " + door.position);
	}

	[Fact]
	public void RoomWakesWhenThePlayerWalksInAndSleepsHalfASecondAfterLeaving()
	{
		Level();
		Transform hall = Find("Hall");
		EnemyAiGaurd guard = hall.GetComponentInChildren<EnemyAiGaurd>();
		Renderer guardLook = guard.GetComponentInChildren<MeshRenderer>();
		FunkInhibitor funk = hall.GetComponentInChildren<FunkInhibitor>();
		Transform lift = hall.Find("Lift"), pacer = hall.Find("Pacer");
		Vector3 liftAt = lift.position, pacerAt = pacer.position;
		Assert.False(guard.enabled || guardLook.enabled || funk.effects[0].emit);

		// Past the Hall's door, in front of its trigger (z 11..15).
		Put(new Vector3(16, 0, 9.5f));
		Walk("Vertical", 1, () => frobot.transform.position.z > 10.6f);
		Host.Step();
		Assert.True(guard.enabled && guardLook.enabled);
		Assert.True(funk.animation.isPlaying && funk.effects[0].emit);
		Host.RunFor(0.8f);
		Assert.True(lift.position.y > liftAt.y + 0.4f, "lift at " + lift.position);
		Play.Near(pacerAt + new Vector3(0, 0, 1), pacer.position);
		Host.RunFor(1);
		Play.Near(pacerAt, pacer.position);

		Walk("Vertical", -1, () => frobot.transform.position.z < 10.4f);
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
	public void RoomStaysAwakeWhenThePlayerStepsOutAndBackInWithinHalfASecond()
	{
		Level();
		Transform hall = Find("Hall");
		EnemyAiGaurd guard = hall.GetComponentInChildren<EnemyAiGaurd>();
		Put(new Vector3(16, 0, 13));
		Assert.True(guard.enabled);
		// Out of the Hall's trigger (z 11..15) and back in 0.2 s later.
		Put(new Vector3(16, 0, 9.5f));
		Host.RunFor(0.2f);
		Put(new Vector3(16, 0, 13));
		Host.RunFor(1);
		Assert.True(guard.enabled && guard.GetComponentInChildren<MeshRenderer>().enabled);
	}

	[Fact]
	public void TutorialRoomStartsItsPagesWhenTheDoorHasMovedTheCameraAClickPagesThemAndF1ReplaysThem()
	{
		Level();
		Game game = GameObject.Find("Game").GetComponent<Game>();
		FrobotMoveController player = frobot.GetComponent<FrobotMoveController>();
		Put(new Vector3(16, 0, -3));
		Walk("Vertical", 1, () => !player.detectControllable());
		Host.RunFor(0.5f);
		Assert.False(Play.Drew("Move with the arrow keys."));
		Host.RunFor(0.7f);
		Host.Step();
		Assert.True(Play.Drew("Move with the arrow keys.") && Play.Drew("head0"));
		Assert.True(game.isEnemyPaused());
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
		Level();
		Transform hall = Find("Hall");
		Game game = GameObject.Find("Game").GetComponent<Game>();
		FrobotMoveController player = frobot.GetComponent<FrobotMoveController>();
		Camera cam = Camera.main;
		Transform turret = hall.GetComponentInChildren<EnemyHealthController>().transform;
		Vector3 camAt = cam.transform.position, turretAt = turret.position;
		float size = cam.orthographicSize;
		turret.position += new Vector3(0, 0, -2);
		// In the Classroom, 2 in front of the Hall's door; a rocket fired off to the left is still in flight when
		// the player reaches the door.
		Put(new Vector3(16, 0, 6));
		Play.Click(100, 384);
		Rocket rocket = UnityEngine.Object.FindObjectsOfType(typeof(Rocket)).Cast<Rocket>().Single(r => r.velocity != Vector3.zero);
		Walk("Vertical", 1, () => frobot.transform.position.z > 6.6f);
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
		Assert.Equal(frobot.transform.position, Play.Field<Vector3>(frobot.GetComponent<PlayerHealthController>(), "respawnPoint"));
		Assert.Equal(turretAt, turret.position);
		Assert.False(game.isEnemyPaused());
		Assert.True(player.detectControllable());
	}

	[Fact]
	public void SwitchDoorsOpenOnceEnoughSwitchesAreCountedAndCloseWhenTheLastIsLeft()
	{
		Level();
		Component[] plain = Find("SwitchRoom").GetComponentsInChildren<doorScript>(), puzzle = Find("PuzzleRoom").GetComponentsInChildren<doorPuzzle>();
		// A crate dropped on a switch does not count.
		GameObject crate = GameObject.Find("Crate");
		crate.transform.position = plain[0].transform.position + Vector3.up;
		Host.RunFor(0.6f);
		Assert.Null(plain[0].transform.Find("Light(Clone)"));
		crate.transform.position = new Vector3(2, 0.5f, 0);
		foreach (Component[] switches in new[] { plain, puzzle })
		{
			Transform left = Find(switches == plain ? "SwitchRoom" : "PuzzleRoom").Find("DoorObj/TrigObjPos");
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
			// Back in the hallway between the rooms.
			Put(new Vector3(17, 0, 19));
			Host.RunFor(0.6f);
			Play.Near(leftAt, left.position);
			Play.Near(rightAt, right.position);
			Assert.Null(switches[1].transform.Find("Light(Clone)"));
		}
	}

	[Fact]
	public void YardPartsMoveOnTheirOwnPlatformsHoldWhileEnemiesArePausedAndTheBillboardFacesTheCamera()
	{
		Level();
		Transform yard = Find("Yard"), platform = Find("Ferry"), fan = yard.Find("Fan"), pendulum = yard.Find("Pendulum");
		float a = Find("FerryA").position.z, b = Find("FerryB").position.z;
		Put(yard.position);
		// The ferry has run between its targets since the start.
		float lo = b, hi = a;
		for (int i = 0; i < 150; i++) { Host.Step(); lo = Mathf.Min(lo, platform.position.z); hi = Mathf.Max(hi, platform.position.z); }
		Assert.Equal(a, lo, 2);
		Assert.Equal(b, hi, 2);
		// Entering the Yard starts no second run beside it: a leg from A to B still takes a second.
		for (int i = 0; i < 150 && Mathf.Abs(platform.position.z - a) > 0.01f; i++) Host.Step();
		float leg = 0;
		for (; leg < 3 && Mathf.Abs(platform.position.z - b) > 0.01f; leg += Time.deltaTime) Host.Step();
		Assert.InRange(leg, 0.95f, 1.1f);
		Host.Press(KeyCode.F1);
		Assert.True(Play.Drew("Hello!") || Play.Drew("Onward!"));
		Vector3 held = platform.position;
		Host.RunFor(0.5f);
		Assert.Equal(held, platform.position);
		Play.Click(500, 300);
		Host.RunFor(0.2f);
		Assert.NotEqual(held, platform.position);

		// The wall of fire slid out once; the fan turns; a crate on the generator swings the pendulum and back.
		Play.Near(yard.Find("FireWall").position + new Vector3(0, 0, 2), GameObject.Find("FireWall(Clone)").transform.position);
		float turned = fan.eulerAngles.y;
		Vector3 pendulumAt = pendulum.position;
		GameObject.Find("Crate").transform.position = yard.Find("PaceGenerator").position + new Vector3(0, 1.5f, 0);
		Host.RunFor(0.5f);
		Assert.InRange(Mathf.DeltaAngle(turned, fan.eulerAngles.y), 48, 52);
		Host.RunFor(0.7f);
		Play.Near(pendulumAt + new Vector3(1, 0, 0), pendulum.position);
		Assert.NotNull(yard.Find("PaceGenerator/Light(Clone)"));
		Assert.NotNull(yard.Find("LightPost/Light(Clone)"));
		Host.RunFor(1);
		Play.Near(pendulumAt, pendulum.position);

		// The billboard turns its front face (forward pointing away) to the camera after it moves.
		Transform board = yard.Find("Billboard"), cam = Camera.main.transform;
		Play.Near((board.position - cam.position).normalized, board.forward);
		cam.position = board.position + new Vector3(5, 3, 3);
		Host.Step();
		Play.Near(-new Vector3(5, 3, 3).normalized, board.forward);
	}

	[Fact]
	public void PadsMoveLiftTeleportAndRunMachinesWhenThePlayerStepsOnThem()
	{
		Level();
		// The Works' spot.
		Vector3 k = new Vector3(-20, 0, 36);
		Transform bridge = Find("Bridge"), stair = Find("Stair"), gate = Find("Gate"), arm = Find("MachineGate/MachineArm");
		Vector3 bridgeAt = bridge.position;
		Put(k + new Vector3(-8, 0, -6));
		Host.RunFor(0.6f);
		Play.Near(bridgeAt + new Vector3(0, 2, 0), bridge.position);
		// Leaving turns the pad round: the next step sends the bridge back, in duration2 (0.7 s, 63 steps a frame each).
		Put(k + new Vector3(-6, 0, -3));
		Put(k + new Vector3(-8, 0, -6));
		Host.RunFor(1.1f);
		Play.Near(bridgeAt, bridge.position);

		Put(k + new Vector3(-4, 0, -6));
		Host.RunFor(0.8f);
		Play.Near(k + new Vector3(-4, 1.5f, -9), stair.position);

		Put(k + new Vector3(4, 0, -6));
		Play.Near(k + new Vector3(12, 0, -14), new Vector3(frobot.transform.position.x, 0, frobot.transform.position.z));

		Put(k + new Vector3(8, 0, -6));
		Quaternion turned = arm.rotation;
		Host.RunFor(0.5f);
		Assert.InRange(Quaternion.Angle(turned, arm.rotation), 19, 22);
		Put(k + new Vector3(8, 0, 0));
		Host.Step();
		turned = arm.rotation;
		Host.RunFor(0.5f);
		Assert.Equal(turned, arm.rotation);

		// The Depot's crate is Carryable, so it counts; an untagged one would not.
		Vector3 gateAt = gate.position;
		GameObject.Find("DepotCrate").transform.position = k + new Vector3(0, 2, -12);
		Host.RunFor(0.5f);
		Transform generatorAt = Find("Generator");
		Assert.NotNull(generatorAt.Find("Light(Clone)"));
		Assert.InRange(gate.position.x, gateAt.x + 0.1f, gateAt.x + 1.9f);
		Host.RunFor(1.1f);
		Play.Near(gateAt + new Vector3(2, 0, 0), gate.position);
		Assert.Null(generatorAt.Find("Light(Clone)"));
	}

	[Fact]
	public void PacersTakeTheirWholeDurationPerLegAndTheHallsLiftKeepsItsSpeedWhenThePlayerStepsBackIn()
	{
		Level();
		Transform hall = Find("Hall"), lift = hall.Find("Lift"), pacer = hall.Find("Pacer"), pendulum = Find("Yard/Pendulum");
		Vector3 pacerAt = pacer.position, pendulumAt = pendulum.position;
		// A 0.5 s pace steps 45 times, a frame each: after 0.4 s it is about half way.
		Put(new Vector3(16, 0, 13));
		Host.RunFor(0.4f);
		Assert.InRange(pacer.position.z - pacerAt.z, 0.3f, 0.8f);
		// Out of the Hall and straight back in: the lift goes on at one leg (2 units) a second.
		Put(new Vector3(16, 0, 9.5f));
		Put(new Vector3(16, 0, 13));
		float y = lift.position.y;
		Host.Run(12);
		Assert.InRange(lift.position.y - y, 0.3f, 0.5f);

		// The Yard's pendulum, swung by a crate on its generator, paces the same way.
		GameObject.Find("Crate").transform.position = Find("Yard/PaceGenerator").position + new Vector3(0, 1.5f, 0);
		for (int i = 0; i < 60 && pendulum.position == pendulumAt; i++) Host.Step();
		Host.RunFor(0.4f);
		Assert.InRange(pendulum.position.x - pendulumAt.x, 0.3f, 0.8f);
	}

	[Fact]
	public void WorksPartsTakeNoOrdersFromNonAgentsAndASecondAgentOnAPadDoesNotFightTheMove()
	{
		Level();
		Vector3 k = new Vector3(-20, 0, 36);
		Transform bridge = Find("Bridge"), gate = Find("Gate"), generator = Find("Generator"), crate = GameObject.Find("Crate").transform;
		Vector3 bridgeAt = bridge.position, gateAt = gate.position;
		// The Depot's (Carryable) crate lands on the pad while the bridge is lifting: its move takes over from
		// there, a step a frame (32 for 0.35 s), alone.
		Put(k + new Vector3(-8, 0, -6));
		Host.Run(8);
		GameObject.Find("DepotCrate").transform.position = k + new Vector3(-8, 0.6f, -5.5f);
		Host.Run(20);
		Assert.InRange(bridge.position.y - bridgeAt.y, 1.2f, 1.8f);
		Host.Run(20);
		Play.Near(bridgeAt + new Vector3(0, 2, 0), bridge.position);

		// An untagged crate, a non-agent, landing on the generator and taken off again does nothing ...
		crate.position = generator.position + new Vector3(0, 1.5f, 0);
		Host.RunFor(0.8f);
		Assert.Null(generator.Find("Light(Clone)"));
		Assert.Equal(gateAt, gate.position);
		crate.position = k + new Vector3(3, 0.5f, -8);
		Host.RunFor(0.3f);
		// ... and the player bumping into it still slides the gate.
		Put(generator.position + new Vector3(0, -0.5f, -0.9f));
		Put(k + new Vector3(0, 0, -9));
		Host.RunFor(1.2f);
		Play.Near(gateAt + new Vector3(2, 0, 0), gate.position);
	}

	[Fact]
	public void SwitchDoorsWithCameraMovesAlwaysHandControlBack()
	{
		// A puzzle door held open by the key on its second switch: stepping on and off the first switch again.
		Level();
		FrobotMoveController player = frobot.GetComponent<FrobotMoveController>();
		Transform key = Find("KeyObject");
		doorPuzzle[] puzzle = Find("PuzzleRoom").GetComponentsInChildren<doorPuzzle>();
		foreach (doorPuzzle s in puzzle) s.moveToActivation = true;
		Transform left = Find("PuzzleRoom/DoorObj/TrigObjPos");
		Vector3 leftAt = left.position, hallway = new Vector3(17, 0, 19);
		Put(puzzle[0].transform.position);
		Put(hallway);
		key.position = puzzle[1].transform.position + new Vector3(0, 0.3f, 0);
		Host.RunFor(4);
		Assert.True(left.position.x < leftAt.x - 1.5f, "door at " + left.position);
		Assert.True(player.detectControllable());
		Put(puzzle[0].transform.position);
		Put(hallway);
		Host.RunFor(4);
		Assert.True(player.detectControllable());
		Assert.True(left.position.x < leftAt.x - 1.5f, "door at " + left.position);

		// A plain door of one switch: the player opens it, drops the key beside him on the switch and walks off.
		Level();
		player = frobot.GetComponent<FrobotMoveController>();
		doorScript[] plain = Find("SwitchRoom").GetComponentsInChildren<doorScript>();
		foreach (doorScript s in plain) { s.requisiteTriggers = 1; s.moveToActivation = true; }
		left = Find("SwitchRoom/DoorObj/TrigObjPos");
		leftAt = left.position;
		Put(plain[0].transform.position);
		Host.RunFor(6);
		Assert.True(player.detectControllable());
		Find("KeyObject").position = plain[0].transform.position + new Vector3(0.2f, 0.3f, 0);
		Host.RunFor(0.3f);
		Put(hallway);
		Host.RunFor(6);
		Assert.True(player.detectControllable());
		Play.Near(leftAt - new Vector3(2, 0, 0), left.position);

		// A puzzle switch with a remote light and only its positive door half: the camera goes there and back.
		Level();
		player = frobot.GetComponent<FrobotMoveController>();
		doorPuzzle first = Find("PuzzleRoom").GetComponentsInChildren<doorPuzzle>()[0];
		first.moveToActivation = true;
		first.remoteLightPrefab = first.generatorLightPrefab;
		first.lightPostL = Find("PuzzleRoom/DoorObj").gameObject;
		first.trigObjNegative = null;
		Vector3 camAt = Camera.main.transform.position;
		Put(first.transform.position);
		Host.RunFor(2);
		Assert.NotNull(Find("PuzzleRoom/DoorObj").Find("Light(Clone)"));
		Host.RunFor(1.5f);
		Assert.True(player.detectControllable());
		Play.Near(camAt, Camera.main.transform.position);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void ASelfClosingPuzzleSwitchOpensItsDoorAgainOnTheNextPress()
	{
		Level();
		// The first puzzle switch set as a self-closing one: alone it opens the door, which closes a second later.
		doorPuzzle first = Find("PuzzleRoom").GetComponentsInChildren<doorPuzzle>()[0];
		first.requisiteTriggers = 1;
		first.toggleDeactivate = true;
		first.waitTime2 = 1;
		Transform left = Find("PuzzleRoom/DoorObj/TrigObjPos");
		Vector3 leftAt = left.position;
		for (int press = 0; press < 2; press++)
		{
			Put(first.transform.position);
			Host.RunFor(0.8f);
			Play.Near(leftAt - new Vector3(2, 0, 0), left.position);
			Host.RunFor(1);
			Play.Near(leftAt, left.position);
			Put(new Vector3(17, 0, 19));
		}
	}

	[Fact]
	public void HairpickIsSavedForTheProfileAndTutorialZonesShowWhileThePlayerIsInside()
	{
		Play.Start("boot");
		Host.Step();
		SaveData.SetCurrentProfile(1);
		SaveData.LoadLevel(1);
		Host.Load("level1");
		Host.Step();
		Collectable hairpick = UnityEngine.Object.FindObjectOfType(typeof(Collectable)) as Collectable;
		frobot = GameObject.FindWithTag("Player");
		Host.RunFor(7.2f, 0.1f);

		Put(hairpick.transform.position - Vector3.up);
		Assert.True(SaveData.GetHairpick(1));
		Assert.False(SaveData.GetHairpick(2));
		Assert.True(hairpick.transform.position.y < -90);

		Put(new Vector3(21, 0, 34));
		Assert.True(Play.Drew("generatortutorial") && Play.Drew("Generators open doors."));
		Put(new Vector3(16, 0, 30));
		Assert.False(Play.Drew("generatortutorial"));
		Assert.True(Play.Drew("boxwarning") && Play.Drew("Look Out For The Box!"));
		Put(new Vector3(16, 0, 36));
		Assert.False(Play.Drew("boxwarning"));

		Host.Reset(Scenes.Table());
		Host.Load("boot");
		SaveData.SetCurrentProfile(1);
		Assert.True(SaveData.GetHairpick(1));
		SaveData.SetCurrentProfile(2);
		Assert.False(SaveData.GetHairpick(1));
	}
}
