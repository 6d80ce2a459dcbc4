using UnityEngine;

/// <summary>
/// Room parts that a level holds (level1 lays them out): rooms with their trigger,
/// door camera triggers, switch doors, moving parts and pickups. Blank placeholder art.
/// </summary>
public static partial class Scenes
{
	/// <summary>A room under "Rooms" whose trigger box covers size around centre; pages make it a tutorial room.</summary>
	public static roomTrigger RoomArea(string name, Vector3 centre, Vector3 size, params TutorialInfo[] pages)
	{
		GameObject room = Obj(name, GameObject.Find("Rooms").transform, centre);
		GameObject area = Obj("RoomTrigger", room.transform, centre + Vector3.up);
		// Layer 8, as Room1's trigger: the enemies' clear-shot checks and the node mesh leave it out.
		area.layer = 8;
		roomTrigger trigger = Add<roomTrigger>(Box(area, size, true).gameObject);
		trigger.isTutorial = pages.Length > 0;
		trigger.tutorialData = pages;
		return trigger;
	}

	/// <summary>A room's sleeping contents: a guard turret woken by EnemyDisableControler, a FunkInhibitor
	/// with its emitter, a PlatformMover between two targets and a paceScript.</summary>
	public static void RoomContents(Transform room)
	{
		Vector3 at = room.position;
		GameObject turret = Obj("Turret", Obj("Group", Obj("Enemies", room).transform).transform, at + new Vector3(2, 0, 1));
		turret.tag = "Enemy";
		turret.layer = 8;
		Box(turret, new Vector3(1, 1, 1), false);
		Transform rotation = Obj("rotation", turret.transform, at + new Vector3(2, 0.5f, 1)).transform;
		GameObject gun = Obj("turret", rotation, rotation.position);
		Add<MeshRenderer>(gun);
		Obj("mount0", gun.transform, rotation.position + Vector3.forward * 0.6f);
		Add<AudioSource>(turret);
		Add<EnemyHealthController>(turret).jiveHitExpScript = Explosion<JiveExplosion>("TurretExplosion", room).GetComponent<JiveExplosion>();
		// Its gun (the "Fire" receiver) has no rockets loaded: the turret aims but never shoots.
		Add<RocketLauncher>(Obj("Gun", Obj("Weapons", turret.transform).transform));
		Add<EnemyAiGaurd>(turret);
		Add<EnemyDisableControler>(turret);

		GameObject funk = Obj("Funk", room, at + new Vector3(-2, 0, 1));
		Clips(funk, 1, "funk");
		funk.animation.clip = funk.animation.GetClip("funk");
		GameObject sparks = Obj("FunkSparks", funk.transform);
		FunkInhibitor inhibitor = Add<FunkInhibitor>(funk);
		inhibitor.effects = new[] { Add<ParticleEmitter>(sparks) };

		Platform("Lift", room, at + new Vector3(-2, 0, -1), at + new Vector3(-2, 2, -1), false);

		paceScript pacer = Add<paceScript>(Obj("Pacer", room, at + new Vector3(2, 0, -1)));
		pacer.dist = new Vector3(0, 0, 1);
		pacer.duration1 = 0.5f;
		pacer.duration2 = 1;
	}

	/// <summary>A platform that a PlatformMover runs between two target points, one leg a second.</summary>
	public static PlatformMover Platform(string name, Transform parent, Vector3 a, Vector3 b, bool startOn)
	{
		GameObject go = Obj(name, parent, a);
		Box(go, new Vector3(2, 0.5f, 2), false);
		PlatformMover mover = Add<PlatformMover>(go);
		mover.targetA = Obj(name + "A", parent, a);
		mover.targetB = Obj(name + "B", parent, b);
		mover.speed = 1;
		mover.startOn = startOn;
		return mover;
	}

	/// <summary>A solid block.</summary>
	public static GameObject Block(string name, Vector3 position, Transform parent = null)
	{
		GameObject go = Obj(name, parent, position);
		Box(go, Vector3.one, false);
		Add<MeshRenderer>(go);
		return go;
	}

	/// <summary>A wall 0.4 thick along x (x0..x1 at z0) or along z (z0..z1 at x0); a screen 1 high hides the player
	/// from the enemies' sight, which runs half a unit above the floor, but lets rockets fly over it.</summary>
	static void Partition(Transform room, float x0, float x1, float z0, float z1, float height = 3)
	{
		Vector3 size = z0 == z1 ? new Vector3(x1 - x0, height, 0.4f) : new Vector3(0.4f, height, z1 - z0);
		GameObject wall = Obj("Wall", room, new Vector3((x0 + x1) / 2 + (x0 == x1 ? Mathf.Sign(x0) * 0.2f : 0), height / 2, (z0 + z1) / 2));
		Box(wall, size, false);
		Add<MeshRenderer>(wall);
	}

	/// <summary>A floor pad trigger with the script T.</summary>
	public static T Pad<T>(string name, Vector3 position) where T : Component
	{
		return Add<T>(Box(Obj(name, null, position + new Vector3(0, 0.25f, 0)), new Vector3(2, 0.5f, 2), true).gameObject);
	}

	/// <summary>A machine: a trigger pad that runs the hinge motors of its HingeTriggerRoom gate.</summary>
	public static machineTrigger1 Machine(Vector3 position)
	{
		GameObject gate = Obj("MachineGate", null, position + new Vector3(0, 0, 3));
		Add<HingeTriggerRoom>(gate);
		GameObject arm = Block("MachineArm", position + new Vector3(0, 1, 3), gate.transform);
		Add<Rigidbody>(arm);
		Add<HingeJoint>(arm).axis = Vector3.up;
		machineTrigger1 machine = Pad<machineTrigger1>("MachineTrigger", position);
		machine.room = gate;
		return machine;
	}

	/// <summary>A door trigger that moves the camera by cameraDistance and walks the bot in by botDistance.</summary>
	public static cameraTransition DoorTrigger(Vector3 position, Vector3 cameraDistance, Vector3 botDistance)
	{
		GameObject go = Obj("DoorTrigger", GameObject.Find("Rooms").transform, position);
		Box(go, new Vector3(4, 2, 1), true);
		cameraTransition door = Add<cameraTransition>(go);
		door.cameraDistance = cameraDistance;
		door.botDistance = botDistance;
		return door;
	}

	/// <summary>A room under "Rooms" with a two-half door (DoorObj/TrigObjPos, TrigObjNeg) and its counter
	/// (doorOpenCount or doorPuzzleCount): doorScript switches go four levels below it, doorPuzzle ones two.</summary>
	public static GameObject SwitchRoom<TCount>(string name, Vector3 doorAt) where TCount : Component
	{
		GameObject room = Obj(name, GameObject.Find("Rooms").transform, doorAt);
		Add<TCount>(room);
		Transform door = Obj("DoorObj", room.transform, doorAt).transform;
		Box(Obj("TrigObjPos", door, doorAt + new Vector3(-1, 1, 0)), new Vector3(2, 2, 0.5f), false);
		Box(Obj("TrigObjNeg", door, doorAt + new Vector3(1, 1, 0)), new Vector3(2, 2, 0.5f), false);
		return room;
	}

	/// <summary>A floor pad switch: a flat trigger, depth levels below parent.</summary>
	public static T Switch<T>(Transform parent, int depth, Vector3 position) where T : Component
	{
		for (int i = 1; i < depth; i++) parent = Obj("Switches" + i, parent, position).transform;
		GameObject pad = Obj("Switch", parent, position + new Vector3(0, 0.25f, 0));
		Box(pad, new Vector3(1, 0.5f, 1), true);
		Add<AudioSource>(pad);
		return Add<T>(pad);
	}

	/// <summary>A blank light prefab for switches and generators.</summary>
	public static GameObject LightPrefab() { return Host.Prefab(Obj("Light")); }

	/// <summary>The hairpick pickup.</summary>
	public static Collectable Hairpick(Vector3 position)
	{
		return Add<Collectable>(Box(Obj("Hairpick", null, position + Vector3.up), new Vector3(1, 2, 1), true).gameObject);
	}

	/// <summary>A tutorial zone: a trigger with a GeneratorTutorial overlay.</summary>
	public static GeneratorTutorial TutorialZone(Vector3 position, string text)
	{
		GeneratorTutorial zone = Add<GeneratorTutorial>(Box(Obj("GeneratorTutorial", null, position + Vector3.up), new Vector3(2, 2, 2), true).gameObject);
		zone.image = Tex("generatortutorial", 640, 480);
		zone.text = text;
		return zone;
	}

	/// <summary>The crate warning zone: a trigger that sits at its start point and shows its overlay.</summary>
	public static ball CrateWarning(Vector3 position)
	{
		ball warning = Add<ball>(Box(Obj("BoxWarning", null, position + Vector3.up), new Vector3(2, 2, 2), true).gameObject);
		warning.start = Obj("BoxWarningStart", null, position + Vector3.up).transform;
		warning.end = Obj("BoxWarningEnd", null, position + new Vector3(0, 1, 2)).transform;
		warning.image = Tex("boxwarning", 640, 480);
		return warning;
	}
}
