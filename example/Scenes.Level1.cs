using System.Linq;
using UnityEngine;

/// <summary>
/// level1's own parts. Room1 lies ahead of the spawn (+z) with its enemy and its door, the exit
/// beyond it at the end of the level. East of the spawn a door leads into the tutorial Classroom, a second
/// door into the Hall whose contents sleep until entered; north of it the switch rooms, then the pickups.
/// South of the spawn the firing range with its pit, south-west the cease-fire corridor, south-east the Vault whose Lock takes the Depot's key, west the Yard of
/// moving parts, north-west the Works of pads and machines, south-east the Depot of props that take damage.
/// </summary>
public static partial class Scenes
{
	static void Level1()
	{
		Room();
		Crate(new Vector3(2, 0.5f, 0));
		Exit(new Vector3(0, 0, 24));
		// Walls beside Room1's door close the exit off, so the way there is through the door.
		Transform room1 = GameObject.Find("Room1").transform;
		Partition(room1, -6, -3, 16, 16);
		Partition(room1, 3, 6, 16, 16);
		Partition(room1, -6, -6, 16, 28);
		Partition(room1, 6, 6, 16, 28);
		Partition(room1, -6, 6, 28, 28);

		// East wing: the spawn's door into the Classroom, its door into the Hall.
		DoorTrigger(new Vector3(16, 1, -1), new Vector3(16, 0, 4), new Vector3(0, 0, 4)).name = "ClassroomDoor";
		RoomArea("Classroom", new Vector3(16, 0, 4), new Vector3(6, 2, 6),
			new TutorialInfo { tutorialNum = 0, imageIndex = 0 }, new TutorialInfo { tutorialNum = 1, imageIndex = 1 });
		DoorTrigger(new Vector3(16, 1, 8), new Vector3(0, 0, 6), new Vector3(0, 0, 4)).name = "HallDoor";
		RoomContents(RoomArea("Hall", new Vector3(16, 0, 13), new Vector3(6, 2, 4)).transform.parent);
		SwitchRooms(new Vector3(17, 0, 22));
		Hairpick(new Vector3(11, 0, 34));
		TutorialZone(new Vector3(21, 0, 34), "Generators open doors.");
		CrateWarning(new Vector3(16, 0, 30));

		Range(new Vector3(0, 0, -12));
		FireZone<CeaseFireScript>("CeaseFire", new Vector3(-18, 1, -10), new Vector3(6, 2, 0.5f));
		FireZone<ReturnFireScript>("ReturnFire", new Vector3(-18, 1, -12.5f), new Vector3(6, 2, 0.5f));
		Yard(new Vector3(-22, 0, 14));
		Works(new Vector3(-20, 0, 36));
		Vault(new Vector3(8, 0, -14));
		Depot(new Vector3(18, 0, -12));
	}

	/// <summary>Two switch rooms side by side around the hallway spot at: a plain door whose two doorScript
	/// switches both count, and a puzzle door with two doorPuzzle switches.</summary>
	static void SwitchRooms(Vector3 at)
	{
		GameObject light = LightPrefab();
		Transform room = SwitchRoom<doorOpenCount>("SwitchRoom", at + new Vector3(-5, 0, 4)).transform;
		foreach (float x in new[] { -7f, -3f })
		{
			doorScript s = Switch<doorScript>(room, 4, at + new Vector3(x, 0, 0));
			s.requisiteTriggers = 2; s.toggleDeactivate = false; s.doorDistance = new Vector3(2, 0, 0); s.doorSpeed = 2; s.generatorLightPrefab = light;
		}
		room = SwitchRoom<doorPuzzleCount>("PuzzleRoom", at + new Vector3(5, 0, 4)).transform;
		foreach (float x in new[] { 3f, 7f })
		{
			doorPuzzle s = Switch<doorPuzzle>(room, 2, at + new Vector3(x, 0, 0));
			s.requisiteTriggers = 2; s.toggleDeactivate = false; s.doorDistance = new Vector3(2, 0, 0); s.doorSpeed = 2; s.generatorLightPrefab = light;
			s.trigObjPositive = room.Find("DoorObj/TrigObjPos").gameObject;
			s.trigObjNegative = room.Find("DoorObj/TrigObjNeg").gameObject;
		}
	}

	/// <summary>The Vault: a room whose EnemyDoor opens once its Lock at the spot at takes the Depot's key.</summary>
	static void Vault(Vector3 at)
	{
		GameObject vault = Obj("Vault", GameObject.Find("Rooms").transform, at);
		Add<Lock>(Box(Obj("Lock", vault.transform, at + new Vector3(0, 0.25f, 0)), new Vector3(1, 0.5f, 1), false).gameObject);
		Door(vault.transform, at + new Vector3(0, 0, -3));
	}

	/// <summary>The firing range ahead of the spot at: two walls that a rocket bounces between, a far wall for
	/// the missiles, and the pit (killzone) beside the spot.</summary>
	static void Range(Vector3 at)
	{
		Box(Obj("RangeWallRight", null, at + new Vector3(2, 2, 5)), new Vector3(1, 4, 8), false);
		Box(Obj("RangeWallLeft", null, at + new Vector3(-2, 2, 5)), new Vector3(1, 4, 8), false);
		Box(Obj("RangeFarWall", null, at + new Vector3(-10, 2, 0)), new Vector3(1, 4, 6), false);
		Add<killzone>(Box(Obj("Killzone", null, at + new Vector3(-3, 1, 0)), new Vector3(0.5f, 2, 6), true).gameObject);
	}

	/// <summary>The Yard, a room with its moving parts around the spot at: a ferry platform running from the
	/// start beside it, a fan (rot), a wall of fire, a paceScriptGenerator that swings a pendulum once a crate lands on
	/// it, and a billboard.</summary>
	static void Yard(Vector3 at)
	{
		Transform yard = RoomArea("Yard", at, new Vector3(6, 2, 6)).transform.parent;
		// Outside the room, so the room's TurnOn starts no second run.
		Platform("Ferry", null, at + new Vector3(-8, 0, -6), at + new Vector3(-8, 0, -2), true);
		Add<rot>(Obj("Fan", yard, at + new Vector3(4, 1, -8)));
		GameObject wall = Block("FireWall", at + new Vector3(-4, 0.5f, -8), yard);
		InstantiateWallOFire spout = Add<InstantiateWallOFire>(Obj("FireSpout", yard, at + new Vector3(-4, 0.5f, -12)));
		spout.obj = wall;
		spout.dist = new Vector3(0, 0, 2);
		GameObject pendulum = Block("Pendulum", at + new Vector3(8, 0.5f, -3), yard);
		paceScriptGenerator generator = Add<paceScriptGenerator>(Block("PaceGenerator", at + new Vector3(8, 0.5f, -6), yard));
		generator.obj = pendulum;
		generator.dist = new Vector3(1, 0, 0);
		generator.duration1 = 0.5f;
		generator.duration2 = 1;
		generator.lightPrefab = LightPrefab();
		generator.lightPost = Obj("LightPost", yard, at + new Vector3(10, 0, -6));
		Add<billboard>(Obj("Billboard", yard, at + new Vector3(1, 0, 1)));
	}

	/// <summary>The Works around the spot at: a moveScript pad that lifts a bridge, a placeScript pad that
	/// places a stair, a teleporter, a machine gate, and a moveScriptGenerator that slides a gate once a crate
	/// lands on it.</summary>
	static void Works(Vector3 at)
	{
		moveScript pad = Pad<moveScript>("MovePad", at + new Vector3(-8, 0, -6));
		pad.obj = Block("Bridge", at + new Vector3(-8, 0.5f, -9));
		pad.dist = new Vector3(0, 2, 0);
		pad.duration1 = 0.35f;
		placeScript placer = Pad<placeScript>("PlacePad", at + new Vector3(-4, 0, -6));
		placer.obj = Block("Stair", at + new Vector3(-4, 0.5f, -9)).transform;
		placer.destination1 = at + new Vector3(-4, 1.5f, -9);
		placer.duration1 = 0.5f;
		Pad<teleportTrigger1>("Teleporter", at + new Vector3(4, 0, -6)).destination = Obj("TeleportTarget", null, at + new Vector3(12, 0, -14)).transform;
		Machine(at + new Vector3(8, 0, -6));
		moveScriptGenerator generator = Add<moveScriptGenerator>(Block("Generator", at + new Vector3(0, 0.5f, -12)));
		generator.obj = Block("Gate", at + new Vector3(0, 0.5f, -15));
		generator.dist = new Vector3(2, 0, 0);
		generator.lightPrefab = LightPrefab();
	}

	/// <summary>The Depot around the spot at: a crate that respawns (BoxHealthController), a piston, a wreck
	/// with its debris and a second one, a half wall, the key for the Vault's Lock, a walking bomb (DestroyDrone
	/// blast), a personal drone bomb (DestroyPersonalDrone blast) and a parked mine blast (MineExplosion).</summary>
	static void Depot(Vector3 at)
	{
		RespawningCrate(at + new Vector3(-4.7f, 0.5f, 4.7f), GameObject.Find("SpawnPlatform"), GameObject.Find("SpawnSpot")).name = "DepotCrate";

		GameObject rig = Obj("PistonRig", null, at + new Vector3(-3.5f, 1, 3.5f));
		Effect("PistonBurst", rig.transform);
		Add<MeshRenderer>(Box(Obj("Piston", rig.transform, rig.transform.position), new Vector3(1, 2, 1), false).gameObject);
		Add<Piston>(rig.transform.Find("Piston").gameObject);
		foreach (string name in new[] { "Wreck", "Wreck2" })
		{
			GameObject wreck = Box(Obj(name, null, at + (name == "Wreck" ? new Vector3(-2, 0.5f, 4.2f) : new Vector3(9, 0.5f, -6))), Vector3.one, false).gameObject;
			Add<destroyScript>(wreck);
			Obj(name + "Debris", wreck.transform, wreck.transform.position);
		}
		GameObject half = Box(Obj("Half", null, at + new Vector3(-4.2f, 1, 2)), new Vector3(1, 2, 0.4f), false).gameObject;
		Add<Destructible_half>(half).Explode = Explosion<breakableWallExplosion>("HalfBlast", half.transform);

		GameObject key = Box(Obj("KeyObject", null, at + new Vector3(4.5f, 3, -2.5f)), new Vector3(0.6f, 1, 0.6f), false).gameObject;
		key.tag = "KeyObject";
		key.layer = 10;
		Clips(key, 1, "unlock");
		key.animation.clip = key.animation.GetClip("unlock");
		Add<Rigidbody>(key);
		Add<KeyHealthController>(key);

		WalkingBomb("WalkingBomb", at + new Vector3(4, 1, -4), Add<DestroyDrone>(Host.Prefab(Obj("DroneBlast"))).gameObject);
		WalkingBomb("PersonalDrone", at + new Vector3(9, 1, -8), Add<DestroyPersonalDrone>(Host.Prefab(Obj("PersonalDroneBlast"))).gameObject);
		Add<MeshRenderer>(Add<MineExplosion>(Obj("MineBlast", null, at + new Vector3(0, -20, 0))).gameObject);
	}

	/// <summary>A walking bomb that a shot or a touch sets off into its blast prefab (with a silent emitter).</summary>
	public static WalkingBombController WalkingBomb(string name, Vector3 position, GameObject blast)
	{
		Add<ParticleEmitter>(blast).emit = false;
		WalkingBombController bomb = Add<WalkingBombController>(Box(Obj(name, null, position), new Vector3(1, 2, 1), false).gameObject);
		bomb.explosion = blast;
		return bomb;
	}
}
