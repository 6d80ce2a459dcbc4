using UnityEngine;

/// <summary>
/// level2's own parts: a corridor 12 wide of rooms one after another along +z, each with its enemies asleep until
/// the player walks into its trigger, the EnemyDoor at its far end that opens when they are dead, and past that
/// door the camera trigger that pans to the next room and walks the bot in. Room1 (z 8..16, its plain enemy),
/// GuardRoom (16..28, a guard), MissileGuardRoom (28..54, a missile guard at its far end), PatrolRoom (54..66, a
/// patrol on its waypoints beyond a low screen), BallRoom (66..78, the invincible ball; its door opens once the key
/// is carried to the lock), MissilePatrolRoom (78..90, as PatrolRoom), HunterRoom (90..102, a hunter beyond a wall
/// it walks round), WanderRoom (102..114, a wanderer beyond a low screen), SentryRoom (114..126, a sentry that only
/// missiles destroy), the exit beyond.
/// </summary>
public static partial class Scenes
{
	static void Level2()
	{
		Room();
		Crate(new Vector3(2, 0.5f, 0));
		Box(Obj("Floor2", null, new Vector3(0, -0.5f, 90)), new Vector3(16, 1, 100), false);
		Transform room1 = GameObject.Find("Room1").transform;
		Partition(room1, -6, -3, 16, 16);
		Partition(room1, 3, 6, 16, 16);
		Partition(room1, -6, -6, 8, 16);
		Partition(room1, 6, 6, 8, 16);
		// The camera looks at the spawn until the first door takes it to GuardRoom's middle.
		room1.Find("RoomTrigger").GetComponent<roomTrigger>().doorTriggers = new[] { DoorTrigger(new Vector3(0, 0, 17), new Vector3(0, 0, 22), new Vector3(0, 0, 2.5f)) };

		Guard(EnemyRoom("GuardRoom", 16, 12, 19), new Vector3(4, 0, 24));

		MissileGuard(EnemyRoom("MissileGuardRoom", 28, 26, 19), new Vector3(0, 0, 52));

		Transform patrols = EnemyRoom("PatrolRoom", 54, 12, 12);
		Partition(patrols, -3, 3, 58, 58, 1);
		Patrol<EnemyAiPatrol>("Patrol", patrols, new Vector3(-1, 0.5f, 61.5f), new Vector3(1, 0.5f, 61.5f), new Vector3(0, 0.5f, 60));

		Transform balls = EnemyRoom("BallRoom", 66, 12, 12);
		Ball(balls, new Vector3(-1, 1, 73), new Vector3(1, 1, 73), new Vector3(0, 1, 71.5f));
		Add<Lock>(Box(Obj("Lock", balls, new Vector3(-4, 0.25f, 69)), new Vector3(1, 0.5f, 1), false).gameObject);
		// The key the player carries (E) past the ball and drops on the lock.
		GameObject key = Obj("KeyObject", balls, new Vector3(4, 0.5f, 76));
		key.layer = 10;
		Box(key, new Vector3(0.6f, 1, 0.6f), false);
		Add<Rigidbody>(key);
		Add<Animation>(Obj("KeySpin", key.transform, key.transform.position)).clip = Clip("spin", 0.3f);

		Transform missilePatrols = EnemyRoom("MissilePatrolRoom", 78, 12, 12);
		Partition(missilePatrols, -3, 3, 82, 82, 1);
		Patrol<EnemyAiPatrolMissile>("MissilePatrol", missilePatrols, new Vector3(-1, 0.5f, 85.5f), new Vector3(1, 0.5f, 85.5f), new Vector3(0, 0.5f, 84));

		// The wall from the west side to x -1 hides the room's south-west corner; the hunter walks round its east end.
		Transform hunters = EnemyRoom("HunterRoom", 90, 12, 12);
		Partition(hunters, -6, -1, 94, 94);
		Hunter(hunters, new Vector3(-2, 0, 95), NodeMesh(hunters, new Vector3(-5, 0.5f, 90.5f), 11, 12));

		Transform wanderers = EnemyRoom("WanderRoom", 102, 12, 12);
		Partition(wanderers, -6, 3, 106, 106, 1);
		Wanderer(wanderers, new Vector3(-2, 0, 109), NodeMesh(wanderers, new Vector3(-5, 0.5f, 102.5f), 11, 12));

		Sentry(EnemyRoom("SentryRoom", 114, 12, 0), new Vector3(-4, 0, 125), Vector3.back, 10);
		Exit(new Vector3(0, 0, 129));
	}

	/// <summary>A room from z0, depth long, between side walls, with its Enemies, its EnemyDoor in the wall at its far
	/// end, and (when camera is not 0) the door camera trigger past it that moves the camera on by camera.</summary>
	static Transform EnemyRoom(string name, float z0, float depth, float camera)
	{
		float z1 = z0 + depth;
		roomTrigger trigger = RoomArea(name, new Vector3(0, 0, z0 + depth / 2), new Vector3(12, 2, depth));
		Transform room = trigger.transform.parent;
		Obj("Enemies", room, room.position);
		Partition(room, -6, -6, z0, z1);
		Partition(room, 6, 6, z0, z1);
		Partition(room, -6, -3, z1, z1);
		Partition(room, 3, 6, z1, z1);
		Door(room, new Vector3(0, 0, z1));
		if (camera != 0) trigger.doorTriggers = new[] { DoorTrigger(new Vector3(0, 0, z1 + 1), new Vector3(0, 0, camera), new Vector3(0, 0, 2.5f)) };
		return room;
	}
}
