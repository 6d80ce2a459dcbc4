using System.Linq;
using UnityEngine;

/// <summary>Enemy parts: a body with its rig and health, the launchers with their rocket pools, and each enemy kind
/// as its room holds it (AI, guns and the fields an inspector would set).</summary>
public static partial class Scenes
{
	/// <summary>An enemy body in its own group under the room's Enemies: tag Enemy, layer 8, a controller, health,
	/// and its rig (nodes at height 1, a mesh on the last, mount0 under it whose up is the barrel).</summary>
	public static GameObject Body(string name, Transform room, Vector3 at, string rig = "rotation/turret")
	{
		GameObject group = Obj(name + "Group", room.Find("Enemies"));
		GameObject body = Obj(name, group.transform, at);
		body.tag = "Enemy";
		body.layer = 8;
		Add<CharacterController>(body).center = new Vector3(0, 1, 0);
		Add<AudioSource>(body);
		Add<EnemyHealthController>(body).jiveHitExpScript = Explosion<JiveExplosion>(name + "Explosion", group.transform).GetComponent<JiveExplosion>();
		Transform node = body.transform;
		foreach (string part in rig.Split('/')) node = Obj(part, node, at + Vector3.up).transform;
		Add<MeshRenderer>(node.gameObject);
		if (!rig.StartsWith("rotation")) Add<SkinnedMeshRenderer>(body.transform.GetChild(0).gameObject);
		// Rigs whose rotation node is tilted -90 on x hold mount0 turned over, so its up runs along the barrel.
		Obj("mount0", node, at + Vector3.up).transform.localRotation = rig.StartsWith("base01") ? Quaternion.identity : Quaternion.Euler(180, 0, 0);
		return body;
	}

	/// <summary>A RocketLauncher ("Fire") two levels below the body, its rockets parked under the body's group.</summary>
	public static void Gun(GameObject body)
	{
		RocketLauncher gun = Add<RocketLauncher>(Obj("Gun", Obj("Weapons", body.transform).transform));
		gun.initialSpeed = 20;
		gun.rocketArray = Pool(body, 2);
	}

	/// <summary>An AltRocketLauncher ("FireAlt", "FireMultiShot") two levels below the body.</summary>
	public static void Missiles(GameObject body, TYPE type, int rockets = 2)
	{
		AltRocketLauncher gun = Add<AltRocketLauncher>(Obj("AltGun", Obj("Weapons", body.transform).transform));
		gun.initialSpeed = 20;
		gun.myType = type;
		gun.rocketArray = Pool(body, rockets);
	}

	public static Rocket[] Pool(GameObject body, int rockets)
	{
		return Enumerable.Range(0, rockets).Select(i =>
		{
			Rocket r = Projectile(body.name + "Rocket" + i, body.transform.parent);
			r.transform.position = new Vector3(20 + i * 2, -50, body.transform.position.z);
			return r;
		}).ToArray();
	}

	/// <summary>A guard turret (EnemyAiGaurd) with its gun, asleep until its room wakes it.</summary>
	public static GameObject Guard(Transform room, Vector3 at)
	{
		GameObject guard = Body("Guard", room, at);
		Gun(guard);
		Add<EnemyAiGaurd>(guard);
		Add<EnemyDisableControler>(guard);
		return guard;
	}

	/// <summary>A missile guard turret (EnemyAiGaurdMissile) with its missile launcher, asleep until its room wakes it.</summary>
	public static GameObject MissileGuard(Transform room, Vector3 at)
	{
		GameObject guard = Body("MissileGuard", room, at);
		Missiles(guard, TYPE.GAURD);
		Add<EnemyAiGaurdMissile>(guard);
		Add<EnemyDisableControler>(guard);
		return guard;
	}

	/// <summary>A patrol robot (T: EnemyAiPatrol or EnemyAiPatrolMissile) standing on the first of its AutoWayPoints.</summary>
	public static GameObject Patrol<T>(string name, Transform room, params Vector3[] waypoints) where T : Component
	{
		foreach (Vector3 w in waypoints) Add<AutoWayPoint>(Obj("Waypoint", room, w));
		GameObject patrol = Body(name, room, new Vector3(waypoints[0].x, 0, waypoints[0].z), "controller/rotation");
		Clips(patrol, 0.4f, "fistsmash");
		if (typeof(T) == typeof(EnemyAiPatrol)) Gun(patrol);
		else Missiles(patrol, TYPE.PATROL);
		Add<T>(patrol);
		Add<EnemyDisableControler>(patrol);
		return patrol;
	}

	/// <summary>The ball hazard: an invincible glowing ball (EnemyAiBall) that loops its path points and hurts what it touches.</summary>
	public static GameObject Ball(Transform room, params Vector3[] path)
	{
		GameObject group = Obj("BallGroup", room.Find("Enemies"));
		GameObject ball = Obj("Ball", group.transform, path[0]);
		ball.tag = "Enemy";
		ball.layer = 8;
		Add<CharacterController>(ball).height = 1;
		Add<SphereCollider>(ball).isTrigger = true;
		ball.GetComponent<SphereCollider>().radius = 0.8f;
		Add<ParticleEmitter>(ball);
		Add<Halo>(ball);
		Add<AudioSource>(ball);
		EnemyHealthController health = Add<EnemyHealthController>(ball);
		health.isInvincible = true;
		health.jiveHitExpScript = Explosion<JiveExplosion>("BallExplosion", group.transform).GetComponent<JiveExplosion>();
		EnemyAiBall ai = Add<EnemyAiBall>(ball);
		ai.pickNextWaypointDistance = 0.5f;
		ai.pathPoints = path.Select(p => Obj("PathPoint", room, p)).ToArray();
		Add<EnemyDisableControler>(ball);
		return ball;
	}

	/// <summary>A NodeMesh whose grid points, one unit apart, start at corner (half a unit above the floor).</summary>
	public static GameObject NodeMesh(Transform room, Vector3 corner, int xSize, int zSize)
	{
		GameObject go = Obj("NodeMesh", room, corner);
		NodeMesh mesh = Add<NodeMesh>(go);
		mesh.interval = 1;
		mesh.xSize = xSize;
		mesh.zSize = zSize;
		return go;
	}

	/// <summary>A hunter (EnemyAiHunter) on its room's node mesh; hidden until its room's TurnOn.</summary>
	public static GameObject Hunter(Transform room, Vector3 at, GameObject mesh)
	{
		GameObject hunter = Body("Hunter", room, at, "base01/start01/all/rotation");
		Gun(hunter);
		Add<EnemyAimController>(hunter);
		Add<AStar>(hunter);
		EnemyAiHunter ai = Add<EnemyAiHunter>(hunter);
		ai.nodeMesh = mesh;
		ai.delayFirstFireTime = 0;
		return hunter;
	}

	/// <summary>A wanderer (EnemyWander) on its room's node mesh, asleep until its room wakes it.</summary>
	public static GameObject Wanderer(Transform room, Vector3 at, GameObject mesh)
	{
		GameObject wanderer = Body("Wanderer", room, at, "controller/rotation");
		Gun(wanderer);
		Clips(wanderer, 0.4f, "shooting");
		Add<AStar>(wanderer);
		EnemyWander ai = Add<EnemyWander>(wanderer);
		ai.nodeMesh = mesh;
		ai.delayFirstFireTime = 0;
		ai.pathLength = 3;
		ai.rotationSpeed = 5;
		Add<EnemyDisableControler>(wanderer);
		return wanderer;
	}

	/// <summary>A sentry gun facing along facing: SentryGun and its launcher on the "turret" node, whose mount0
	/// points the rockets along the turret's forward; only a missile destroys it.</summary>
	public static GameObject Sentry(Transform room, Vector3 at, Vector3 facing, float range)
	{
		GameObject sentry = Body("Sentry", room, at);
		EnemyHealthController health = sentry.GetComponent<EnemyHealthController>();
		health.isInvincible = health.isKilledByMissle = true;
		Transform turret = sentry.transform.Find("rotation/turret");
		turret.rotation = Quaternion.LookRotation(facing);
		turret.Find("mount0").localRotation = Quaternion.Euler(90, 0, 0);
		Add<SentryGun>(turret.gameObject).attackRange = range;
		RocketLauncher gun = Add<RocketLauncher>(turret.gameObject);
		gun.initialSpeed = 20;
		gun.rocketArray = Pool(sentry, 2);
		return sentry;
	}
}
