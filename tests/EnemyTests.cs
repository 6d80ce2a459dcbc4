using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies in level1's Room1: death and doors, guards, patrols, ball, hunter, wanderer, sentry.</summary>
public class EnemyTests
{
	internal static Transform room;

	/// <summary>level1 with the player standing at `player` and what `build` adds, built as one scene; then its first frame.</summary>
	internal static void Level(Vector3 player, Action build)
	{
		File.Delete(Play.SaveFile);
		List<KeyValuePair<string, Action>> table = Scenes.Table().ToList();
		table.Add(new KeyValuePair<string, Action>("enemies", () =>
		{
			Scenes.Level(1);
			room = GameObject.Find("Room1").transform;
			GameObject.Find("SpawnSpot").transform.position = player;
			Player.transform.position = player;
			build();
		}));
		Host.Reset(table.ToArray());
		// The wanderer's paths are random: the same seed gives every run the same ones.
		UnityEngine.Random.seed = 7;
		SaveData.LoadLevel(0);
		Host.Load("enemies");
		Host.Step();
	}

	internal static GameObject Guard(Vector3 at)
	{
		GameObject guard = Scenes.Body("Guard", room, at);
		Scenes.Gun(guard);
		Scenes.Add<EnemyAiGaurd>(guard);
		Scenes.Add<EnemyDisableControler>(guard);
		return guard;
	}

	/// <summary>A wall across the room at z, from x0 to x1.</summary>
	internal static GameObject Wall(float z, float x0 = -6, float x1 = 6)
	{
		return Scenes.Box(Scenes.Obj("Wall", room, new Vector3((x0 + x1) / 2, 1.5f, z)), new Vector3(x1 - x0, 3, 0.4f), false).gameObject;
	}

	static GameObject NodeMesh(Vector3 corner, int xSize, int zSize)
	{
		GameObject go = Scenes.Obj("NodeMesh", room, corner);
		NodeMesh mesh = Scenes.Add<NodeMesh>(go);
		mesh.interval = 1;
		mesh.xSize = xSize;
		mesh.zSize = zSize;
		return go;
	}

	internal static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	static bool PlayerHit { get { return Player.GetComponent<PlayerHealthController>().IAmRespawning(); } }
	internal static bool Shown(GameObject enemy) { return enemy.GetComponentInChildren<MeshRenderer>().enabled; }
	static bool Flying(Rocket[] rockets) { return rockets.Any(r => !r.isDead()); }
	/// <summary>The compass bearing of the barrel, and of a point seen from it.</summary>
	internal static float Aim(GameObject enemy) { Vector3 up = Mount(enemy).up; return Mathf.Atan2(up.x, up.z) * Mathf.Rad2Deg; }
	internal static float Bearing(GameObject enemy, Vector3 to) { Vector3 d = to - Mount(enemy).position; return Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg; }
	internal static Transform Mount(GameObject enemy) { return enemy.GetComponentsInChildren<Transform>().First(t => t.name == "mount0"); }
	internal static float DoorHalfX { get { return room.Find("EnemyDoor/DoorObj/TrigObjPos").position.x; } }
	internal static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]")); }

	[Fact]
	public void RocketKillsAnEnemyAndTheDoorOpensOnceEveryEnemyAndLockReported()
	{
		GameObject guard = null, key = null, lockObj = null;
		Level(new Vector3(0, 0, 9), () =>
		{
			guard = Guard(new Vector3(0, 0, 13));
			lockObj = Scenes.Box(Scenes.Obj("Lock", room, new Vector3(-4, 0.25f, 10)), new Vector3(1, 0.5f, 1), false).gameObject;
			Scenes.Add<Lock>(lockObj);
			key = Scenes.Box(Scenes.Obj("KeyObject", null, new Vector3(-4, 3, 5)), new Vector3(0.5f, 0.5f, 0.5f), false).gameObject;
			Scenes.Add<Rigidbody>(key).useGravity = false;
			Scenes.Add<Animation>(Scenes.Obj("KeySpin", key.transform)).clip = Scenes.Clip("spin", 0.3f);
		});
		float closed = DoorHalfX;
		Assert.True(Shown(guard));

		// The player fires straight ahead: the rocket hits the guard, which blows up and hides.
		Player.SendMessage("Fire");
		Host.RunFor(0.9f);
		Assert.True(guard.GetComponent<EnemyHealthController>().dead);
		Assert.True(guard.transform.parent.Find("GuardExplosion/GuardExplosionParticles").particleEmitter.emit);
		Assert.False(Shown(guard));
		Assert.Equal(closed, DoorHalfX);

		// The room's other enemy dies; the door still waits for the lock. The dead guard no longer aims.
		float aim = Aim(guard);
		GameObject.Find("Enemy").SendMessage("ApplyDamage", 1);
		Host.RunFor(0.5f);
		Assert.Equal(closed, DoorHalfX);
		Assert.Equal(aim, Aim(guard));

		// The key dropped on the lock spins in place, then the door opens.
		key.transform.position = lockObj.transform.position + new Vector3(0, 1.5f, 0);
		key.rigidbody.useGravity = true;
		Host.RunFor(1.5f);
		Assert.Equal(lockObj.transform.position, key.transform.position);
		Assert.True(DoorHalfX < closed - 1);
		NoErrors();
	}

	[Fact]
	public void MissileOnlyEnemiesNeedTheMissileKeyAndInvincibleOnesDoNotHoldTheDoor()
	{
		EnemyHealthController missileOnly = null, invincible = null;
		Level(new Vector3(0, 0, 9), () =>
		{
			missileOnly = Scenes.Body("MissileOnly", room, new Vector3(0, 0, 12)).GetComponent<EnemyHealthController>();
			missileOnly.isInvincible = missileOnly.isKilledByMissle = true;
			invincible = Scenes.Body("Invincible", room, new Vector3(-4, 0, 12)).GetComponent<EnemyHealthController>();
			invincible.isInvincible = true;
		});
		float closed = DoorHalfX;
		// The player's rocket blows up on the missile-only enemy and leaves it standing.
		Player.SendMessage("Fire");
		Host.RunFor(1);
		Assert.InRange(GameObject.Find("Rocket0Explosion").transform.position.z, 11, 12);
		missileOnly.SendMessage("ApplyDamage", 1);
		invincible.SendMessage("ApplyDamage", 42);
		Assert.False(missileOnly.dead);
		Assert.False(invincible.dead);

		missileOnly.SendMessage("ApplyDamage", 42);
		Assert.True(missileOnly.dead);
		Host.RunFor(0.5f);
		Assert.Equal(closed, DoorHalfX);

		GameObject.Find("Enemy").SendMessage("ApplyDamage", 1);
		Host.RunFor(1.1f);
		Assert.Equal(closed - 3, DoorHalfX, 3);
		NoErrors();
	}

	[Fact]
	public void GuardTurnsToAVisiblePlayerAndFires()
	{
		GameObject guard = null;
		Level(new Vector3(0, 0, 9), () => guard = Guard(new Vector3(4, 0, 13)));
		// The player stands in Room1 from the start: the room wakes the guard, which shows itself.
		Assert.True(Shown(guard));
		Host.RunFor(2);
		Assert.Equal(Bearing(guard, Player.transform.position), Aim(guard), 1.0);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void GuardTurnsToAnIncomingRocketFirstAndHoldsStillWhenPausedOrStopped()
	{
		GameObject guard = null;
		Rocket incoming = null;
		Level(new Vector3(0, 0, 9), () =>
		{
			guard = Guard(new Vector3(-4, 0, 15));
			// On a moving platform the guard moves its controller every frame.
			guard.GetComponent<EnemyAiGaurd>().onMoveingPlatform = true;
			incoming = Scenes.Projectile("Incoming", room);
		});
		// A rocket comes at the guard from the east (bearing 90) while the player stands in sight to the south-east.
		incoming.LaunchRocket(new Vector3(-3, 0, 0), new Vector3(5, 1, 15));
		List<float> aims = new List<float>();
		for (float t = 0; t < 1.5f; t += 1 / 60f) { Host.Step(); aims.Add(Aim(guard)); }
		int onRocket = aims.FindIndex(a => Mathf.Abs(a - 90) < 5);
		Assert.InRange(onRocket, 1, aims.Count);
		Assert.DoesNotContain(aims.Take(onRocket), a => Mathf.Abs(Mathf.DeltaAngle(a, Bearing(guard, Player.transform.position))) < 20);

		Game game = GameObject.Find("Game").GetComponent<Game>();
		game.pauseEnemy(true);
		float aim = Aim(guard);
		Host.RunFor(0.5f);
		Assert.Equal(aim, Aim(guard));
		game.pauseEnemy(false);

		guard.SendMessage("StopShooting");
		aim = Aim(guard);
		Host.RunFor(1);
		Assert.Equal(aim, Aim(guard));
		NoErrors();
	}

	[Fact]
	public void MissileGuardFiresAltOnlyWithinTwentyUnits()
	{
		GameObject guard = null;
		Level(Vector3.zero, () =>
		{
			guard = Scenes.Body("MissileGuard", room, new Vector3(-25, 0, 0));
			Scenes.Missiles(guard, TYPE.GAURD);
			EnemyAiGaurdMissile ai = Scenes.Add<EnemyAiGaurdMissile>(guard);
			ai.onMoveingPlatform = true;
			Scenes.Add<EnemyDisableControler>(guard);
		});
		// Woken as its room would (it stands outside Room1 for a long clear view), it tracks the player 25 units off.
		guard.SendMessage("TurnOn");
		Host.RunFor(1.5f);
		Assert.Equal(Bearing(guard, Player.transform.position), Aim(guard), 1.0);
		Assert.DoesNotContain("[log] FireAlt", Host.Log);

		Player.transform.position = new Vector3(-9, 0, 0);
		Host.RunFor(1);
		Assert.Contains("[log] FireAlt", Host.Log);
		Assert.True(PlayerHit);
		NoErrors();
	}

	static readonly Vector3[] Waypoints = { new Vector3(-1, 0.5f, 13), new Vector3(1, 0.5f, 13), new Vector3(0, 0.5f, 11.5f) };

	/// <summary>The waypoints the body came within reach of, in order.</summary>
	static List<int> Walk(GameObject body, float seconds, float reach = 0.9f)
	{
		List<int> visits = new List<int>();
		for (float t = 0; t < seconds; t += 1 / 60f)
		{
			Host.Step();
			Vector3 p = body.transform.position;
			int near = Array.FindIndex(Waypoints, w => new Vector2(w.x - p.x, w.z - p.z).magnitude < reach);
			if (near >= 0 && (visits.Count == 0 || visits.Last() != near)) visits.Add(near);
		}
		return visits;
	}

	static GameObject Patrol<T>(string name) where T : Component
	{
		foreach (Vector3 w in Waypoints) Scenes.Add<AutoWayPoint>(Scenes.Obj("Waypoint", room, w));
		GameObject patrol = Scenes.Body(name, room, new Vector3(Waypoints[0].x, 0, Waypoints[0].z), "controller/rotation");
		Scenes.Clips(patrol, 0.4f, "fistsmash");
		Scenes.Add<T>(patrol);
		Scenes.Add<EnemyDisableControler>(patrol);
		return patrol;
	}

	[Fact]
	public void PatrolWalksFromWaypointToWaypointAndPunchesALinedUpPlayer()
	{
		GameObject patrol = null, wall = null;
		Level(new Vector3(0, 0, 9), () =>
		{
			patrol = Patrol<EnemyAiPatrol>("Patrol");
			Scenes.Gun(patrol);
			wall = Wall(10);
		});
		Assert.Equal(new[] { 0, 1, 2 }, Walk(patrol, 3).Take(3));
		Assert.False(PlayerHit);

		// The wall goes: the patrol lines up on the player and punches.
		UnityEngine.Object.Destroy(wall);
		Host.RunFor(0.4f);
		Assert.True(patrol.animation.IsPlaying("fistsmash"));
		Host.RunFor(0.4f);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void MissilePatrolSleepsHiddenUntilItsRoomWakesItThenFiresAlt()
	{
		GameObject patrol = null, wall = null;
		Level(Vector3.zero, () =>
		{
			patrol = Patrol<EnemyAiPatrolMissile>("MissilePatrol");
			Scenes.Missiles(patrol, TYPE.PATROL);
			wall = Wall(10);
		});
		Vector3 start = patrol.transform.position;
		Host.RunFor(0.5f);
		Assert.False(Shown(patrol));
		Assert.Equal(start, patrol.transform.position);

		Player.transform.position = new Vector3(0, 0, 9);
		Assert.Equal(new[] { 0, 1 }, Walk(patrol, 1.5f).Take(2));
		Assert.True(Shown(patrol));

		UnityEngine.Object.Destroy(wall);
		Host.RunFor(0.7f);
		Assert.Contains("[log] FireAlt", Host.Log);
		Assert.True(PlayerHit);
		// Thrown up out of the room, the player leaves it: the room puts the patrol back to sleep.
		Host.RunFor(0.7f);
		Assert.False(Shown(patrol));
		NoErrors();
	}

	[Fact]
	public void BallLoopsItsPathAndHurtsThePlayerOnTouch()
	{
		GameObject ball = null;
		Level(new Vector3(0, 0, 9), () =>
		{
			ball = Scenes.Obj("Ball", Scenes.Obj("BallGroup", room.Find("Enemies")).transform, Waypoints[0] + new Vector3(0, 0.5f, 0));
			ball.layer = 8;
			Scenes.Add<CharacterController>(ball).height = 1;
			Scenes.Add<SphereCollider>(ball).isTrigger = true;
			ball.GetComponent<SphereCollider>().radius = 0.8f;
			Scenes.Add<ParticleEmitter>(ball);
			Scenes.Add<Halo>(ball);
			EnemyAiBall ai = Scenes.Add<EnemyAiBall>(ball);
			ai.pickNextWaypointDistance = 0.5f;
			ai.pathPoints = Waypoints.Select(w => Scenes.Obj("PathPoint", room, w + new Vector3(0, 0.5f, 0))).ToArray();
			Scenes.Add<EnemyDisableControler>(ball);
		});
		Assert.True(ball.GetComponent<Halo>().enabled);
		Assert.Equal(new[] { 0, 1, 2, 0, 1 }, Walk(ball, 3.3f, 0.6f).Take(5));
		Assert.False(PlayerHit);

		Player.transform.position = Waypoints[2] + new Vector3(0, -0.5f, -0.5f);
		Host.RunFor(1);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void HunterWokenByTurnOnFollowsItsPathRoundAWallAndFires()
	{
		GameObject hunter = null;
		Level(Vector3.zero, () =>
		{
			// The wall will hide the player; its east end at x -1 is the way round.
			Wall(11, -6, -1);
			GameObject mesh = NodeMesh(new Vector3(-5, 0.5f, 8.5f), 11, 8);
			hunter = Scenes.Body("Hunter", room, new Vector3(-2, 0, 13), "base01/start01/all/rotation");
			Scenes.Gun(hunter);
			Scenes.Add<EnemyAimController>(hunter);
			Scenes.Add<AStar>(hunter);
			EnemyAiHunter ai = Scenes.Add<EnemyAiHunter>(hunter);
			ai.nodeMesh = mesh;
			ai.delayFirstFireTime = 0;
		});
		Assert.False(Shown(hunter));
		// The player walks into the room: its TurnOn wakes the hunter.
		Player.transform.position = new Vector3(-3, 0, 9);
		Host.Step();
		Assert.True(Shown(hunter));
		bool roundTheEnd = false;
		for (float t = 0; t < 4 && !PlayerHit; t += 1 / 60f)
		{
			Host.Step();
			roundTheEnd |= hunter.transform.position.x > -1 && hunter.transform.position.z < 11.5f;
		}
		Assert.True(roundTheEnd);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void WandererWandersOutOfSightThenEngagesAndFiresAtTheSeenPlayer()
	{
		GameObject wanderer = null, wall = null;
		Level(new Vector3(0, 0, 9), () =>
		{
			wall = Wall(10.5f);
			GameObject mesh = NodeMesh(new Vector3(-5, 0.5f, 11.5f), 7, 4);
			wanderer = Scenes.Body("Wanderer", room, new Vector3(-2, 0, 13), "controller/rotation");
			Scenes.Gun(wanderer);
			Scenes.Clips(wanderer, 0.4f, "shooting");
			Scenes.Add<AStar>(wanderer);
			EnemyWander ai = Scenes.Add<EnemyWander>(wanderer);
			ai.nodeMesh = mesh;
			ai.delayFirstFireTime = 0;
			ai.pathLength = 3;
			ai.rotationSpeed = 5;
			Scenes.Add<EnemyDisableControler>(wanderer);
		});
		Vector3 start = wanderer.transform.position;
		Host.RunFor(1.5f);
		Assert.True(Vector3.Distance(start, wanderer.transform.position) > 1);
		Assert.Equal(1, wanderer.GetComponent<EnemyWander>().state);
		Assert.False(PlayerHit);

		UnityEngine.Object.Destroy(wall);
		Host.RunFor(1.5f);
		Assert.Equal(2, wanderer.GetComponent<EnemyWander>().state);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void SentryTurnsToThePlayerInRangeAndFiresWhenAimed()
	{
		Transform turret = null;
		Rocket[] rockets = null;
		Level(Vector3.zero, () =>
		{
			// The sentry turns its "turret" node; the launcher on it finds its muzzle two levels up.
			GameObject sentry = Scenes.Obj("Sentry", Scenes.Obj("SentryGroup").transform, new Vector3(-14, 0, 0));
			Scenes.Box(sentry, new Vector3(1, 1, 1), false).center = new Vector3(0, 0.5f, 0);
			turret = Scenes.Obj("turret", Scenes.Obj("rotation", sentry.transform, new Vector3(-14, 1.5f, 0)).transform, new Vector3(-14, 1.5f, 0)).transform;
			Scenes.Obj("mount0", turret, turret.position).transform.localRotation = Quaternion.Euler(90, 0, 0);
			Scenes.Add<SentryGun>(turret.gameObject).attackRange = 10;
			RocketLauncher gun = Scenes.Add<RocketLauncher>(turret.gameObject);
			gun.initialSpeed = 20;
			gun.rocketArray = rockets = Scenes.Pool(sentry, 2);
		});
		// The player stands 14 units off, out of its range of 10.
		Host.RunFor(0.5f);
		Assert.Equal(Vector3.forward, turret.forward);

		// In range: it turns, and fires once it points within 10 degrees of the player.
		Player.transform.position = new Vector3(-6, 0, 0);
		float firedAt = -1;
		for (float t = 0; t < 2 && firedAt < 0; t += 1 / 60f)
		{
			Host.Step();
			if (Flying(rockets)) firedAt = Vector3.Angle(turret.forward, Player.transform.position - turret.position);
		}
		Assert.InRange(firedAt, 5, 10);
		NoErrors();
	}
}
