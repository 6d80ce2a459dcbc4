using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The enemies of level2's rooms: death and doors, guards, patrols, ball, hunter, wanderer, sentry.</summary>
public class EnemyTests
{
	static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	static bool PlayerHit { get { return Player.GetComponent<PlayerHealthController>().IAmRespawning(); } }
	static bool Shown(GameObject enemy) { return enemy.GetComponentInChildren<MeshRenderer>().enabled; }
	static bool Flying(Rocket[] rockets) { return rockets.Any(r => !r.isDead()); }
	/// <summary>The compass bearing of the barrel, and of a point seen from it.</summary>
	static float Aim(GameObject enemy) { Vector3 up = Mount(enemy).up; return Mathf.Atan2(up.x, up.z) * Mathf.Rad2Deg; }
	static float Bearing(GameObject enemy, Vector3 to) { Vector3 d = to - Mount(enemy).position; return Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg; }
	static Transform Mount(GameObject enemy) { return enemy.GetComponentsInChildren<Transform>().First(t => t.name == "mount0"); }
	static float DoorOf(string room) { return GameObject.Find(room).transform.Find("EnemyDoor/DoorObj/TrigObjPos").position.x; }
	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>level2 after its intro, the player put at `at`.</summary>
	static void Level2(Vector3 at)
	{
		Play.Start("level2");
		// The wanderer's paths and the hunter's answers to rockets are random: the same seed gives every run the same ones.
		UnityEngine.Random.seed = 7;
		Host.RunFor(7.5f, 0.1f);
		Put(at);
	}

	/// <summary>Puts the player at `at` for the next frame.</summary>
	static void Put(Vector3 at) { Player.transform.position = at; Host.Step(); }
	static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]")); }

	[Fact]
	public void GuardTurnsToTheRocketFiredAtItWhichKillsItAndOpensItsDoorLockedAndMissileOnlyDoorsWait()
	{
		Level2(new Vector3(4, 0, 19));
		GameObject guard = Find("Guard");
		float closed = DoorOf("GuardRoom");
		Assert.True(Shown(guard));
		// The player aims at the guard, fires and steps aside: the guard turns to the incoming rocket, not to the player.
		Play.PointAt(guard.transform.position);
		Host.RunFor(0.2f);
		Player.SendMessage("Fire");
		Put(new Vector3(-4, 0, 19));
		List<float> aims = new List<float>();
		EnemyHealthController health = guard.GetComponent<EnemyHealthController>();
		for (float t = 0; t < 1.5f && !health.dead; t += 1 / 60f) { Host.Step(); aims.Add(Aim(guard)); }
		int onRocket = aims.FindIndex(a => Mathf.Abs(Mathf.DeltaAngle(a, 180)) < 5);
		Assert.InRange(onRocket, 1, aims.Count);
		Assert.DoesNotContain(aims.Take(onRocket), a => Mathf.Abs(Mathf.DeltaAngle(a, Bearing(guard, Player.transform.position))) < 20);
		// The rocket blows it up: it hides, and its door, which waits for it alone, opens.
		Assert.True(health.dead);
		Host.RunFor(0.1f);
		Assert.True(guard.transform.parent.Find("GuardExplosion/GuardExplosionParticles").particleEmitter.emit);
		Assert.False(Shown(guard));
		Host.RunFor(1.5f);
		Assert.True(DoorOf("GuardRoom") < closed - 1);
		// The dead guard no longer aims.
		float aim = Aim(guard);
		Host.RunFor(0.5f);
		Assert.Equal(aim, Aim(guard));

		// BallRoom's ball is invincible and does not hold its door; the key dropped on its lock spins in place, then the door opens.
		closed = DoorOf("BallRoom");
		Find("Ball").SendMessage("ApplyDamage", 42);
		Assert.False(Find("Ball").GetComponent<EnemyHealthController>().dead);
		GameObject key = Find("KeyObject"), lockObj = Find("Lock");
		key.transform.position = lockObj.transform.position + new Vector3(0, 1.5f, 0);
		Host.RunFor(0.2f);
		Assert.Equal(closed, DoorOf("BallRoom"));
		Host.RunFor(1.3f);
		Assert.Equal(lockObj.transform.position, key.transform.position);
		Assert.True(DoorOf("BallRoom") < closed - 1);

		// Only a missile's blast (damage 42) kills the sentry; then its door opens.
		closed = DoorOf("SentryRoom");
		EnemyHealthController sentry = Find("Sentry").GetComponent<EnemyHealthController>();
		sentry.SendMessage("ApplyDamage", 1);
		Assert.False(sentry.dead);
		Host.RunFor(0.5f);
		Assert.Equal(closed, DoorOf("SentryRoom"));
		sentry.SendMessage("ApplyDamage", 42);
		Assert.True(sentry.dead);
		Host.RunFor(1.1f);
		Assert.Equal(closed - 3, DoorOf("SentryRoom"), 3);
		NoErrors();
	}

	[Fact]
	public void GuardWakesWithItsRoomTurnsToTheVisiblePlayerAndFiresAndHoldsStillWhenPausedOrStopped()
	{
		Level2(new Vector3(0, 0, 14));
		GameObject guard = Find("Guard");
		Assert.False(Shown(guard));
		// The player walks into GuardRoom: the room wakes the guard, which shows itself.
		Put(new Vector3(-3, 0, 19));
		Assert.True(Shown(guard));
		Host.RunFor(2);
		Assert.Equal(Bearing(guard, Player.transform.position), Aim(guard), 1.0);
		Assert.True(PlayerHit);

		Game game = Find("Game").GetComponent<Game>();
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
		// The missile guard stands at the far end of its long room, 22 units off.
		Level2(new Vector3(4, 0, 30));
		GameObject guard = Find("MissileGuard");
		Host.RunFor(1.5f);
		Assert.Equal(Bearing(guard, Player.transform.position), Aim(guard), 1.0);
		Assert.DoesNotContain("[log] FireAlt", Host.Log);

		Put(new Vector3(4, 0, 37));
		Host.RunFor(1);
		Assert.Contains("[log] FireAlt", Host.Log);
		Assert.True(PlayerHit);
		NoErrors();
	}

	/// <summary>The points of `points` the body came within reach of, in order.</summary>
	static List<int> Walk(GameObject body, float seconds, Vector3[] points, float reach = 0.9f)
	{
		List<int> visits = new List<int>();
		for (float t = 0; t < seconds; t += 1 / 60f)
		{
			Host.Step();
			Vector3 p = body.transform.position;
			int near = Array.FindIndex(points, w => new Vector2(w.x - p.x, w.z - p.z).magnitude < reach);
			if (near >= 0 && (visits.Count == 0 || visits.Last() != near)) visits.Add(near);
		}
		return visits;
	}

	static Vector3[] Waypoints(string room) { return GameObject.Find(room).GetComponentsInChildren<AutoWayPoint>().Select(w => w.transform.position).ToArray(); }

	[Fact]
	public void PatrolWalksFromWaypointToWaypointAndPunchesALinedUpPlayer()
	{
		// Behind the screen at PatrolRoom's door the player is out of the patrol's sight.
		Level2(new Vector3(2.5f, 0, 57));
		GameObject patrol = Find("Patrol");
		Assert.Equal(new[] { 0, 1, 2 }, Walk(patrol, 3, Waypoints("PatrolRoom")).Take(3));
		Assert.False(PlayerHit);

		// Stepping out beside the screen, the player is lined up and punched.
		Put(new Vector3(-4.5f, 0, 59));
		Host.RunFor(0.4f);
		Assert.True(patrol.animation.IsPlaying("fistsmash"));
		Host.RunFor(0.4f);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void MissilePatrolSleepsHiddenUntilItsRoomWakesItThenFiresAlt()
	{
		Level2(Vector3.zero);
		GameObject patrol = Find("MissilePatrol");
		Vector3 start = patrol.transform.position;
		Host.RunFor(0.5f);
		Assert.False(Shown(patrol));
		Assert.Equal(start, patrol.transform.position);

		Put(new Vector3(2.5f, 0, 81));
		Assert.Equal(new[] { 0, 1 }, Walk(patrol, 1.5f, Waypoints("MissilePatrolRoom")).Take(2));
		Assert.True(Shown(patrol));

		Put(new Vector3(-4.5f, 0, 83));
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
		Level2(new Vector3(4, 0, 68));
		GameObject ball = Find("Ball");
		Vector3[] path = ball.GetComponent<EnemyAiBall>().pathPoints.Select(p => p.transform.position).ToArray();
		Assert.True(ball.GetComponent<Halo>().enabled);
		Assert.Equal(new[] { 0, 1, 2, 0, 1 }, Walk(ball, 3.3f, path, 0.6f).Take(5));
		Assert.False(PlayerHit);

		Put(path[2] + new Vector3(0, -1, -0.5f));
		Host.RunFor(1);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void HunterWokenByItsRoomFollowsItsPathRoundAWallAndFires()
	{
		Level2(Vector3.zero);
		GameObject hunter = Find("Hunter");
		Assert.False(Shown(hunter));
		// The player walks into the room behind its wall: the room's TurnOn wakes the hunter.
		Put(new Vector3(-4.5f, 0, 92));
		Assert.True(Shown(hunter));
		bool roundTheEnd = false;
		for (float t = 0; t < 4 && !PlayerHit; t += 1 / 60f)
		{
			Host.Step();
			roundTheEnd |= hunter.transform.position.x > -1 && hunter.transform.position.z < 94.5f;
		}
		Assert.True(roundTheEnd);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void WandererWandersOutOfSightThenEngagesAndFiresAtTheSeenPlayer()
	{
		// Behind the screen at WanderRoom's door.
		Level2(new Vector3(-3, 0, 104));
		GameObject wanderer = Find("Wanderer");
		Vector3 start = wanderer.transform.position;
		Host.RunFor(1.5f);
		Assert.True(Vector3.Distance(start, wanderer.transform.position) > 1);
		Assert.Equal(1, wanderer.GetComponent<EnemyWander>().state);
		Assert.False(PlayerHit);

		Put(new Vector3(4.5f, 0, 106));
		Host.RunFor(1.5f);
		Assert.Equal(2, wanderer.GetComponent<EnemyWander>().state);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void WandererTurnsInPlaceToANodeBehindItAndWalksEachPathToItsEnd()
	{
		// Behind the screen at WanderRoom's door, out of its sight.
		Level2(new Vector3(-3, 0, 104));
		EnemyWander wanderer = Find("Wanderer").GetComponent<EnemyWander>();
		NavNode[] nodes = Find("WanderRoom").GetComponentInChildren<NodeMesh>().getNavNodeList();
		int[] path = null;
		int walked = 0;
		for (float t = 0; t < 5; t += 1 / 60f)
		{
			Host.Step();
			int[] now = Play.Field<int[]>(wanderer, "path");
			if (now == path) continue;
			// A path is given up only at its last node.
			if (path != null)
			{
				Vector3 end = nodes[path[path.Length - 1]].position, at = wanderer.transform.position;
				Assert.True(new Vector2(end.x - at.x, end.z - at.z).magnitude < wanderer.moveTolerance, "path left at " + at + " short of its end " + end);
				walked++;
			}
			path = now;
		}
		Assert.True(walked >= 3, walked + " paths walked");
		NoErrors();
	}

	[Fact]
	public void SentryTurnsToThePlayerInRangeAndFiresWhenAimed()
	{
		// The player stands in SentryRoom 12 units off, out of its range of 10.
		Level2(new Vector3(3, 0, 115));
		Transform turret = Find("Sentry").transform.Find("rotation/turret");
		Rocket[] rockets = turret.GetComponent<RocketLauncher>().rocketArray;
		Host.RunFor(0.5f);
		Assert.Equal(Vector3.back, turret.forward);

		// In range: it turns, and fires once it points within 10 degrees of the player; the shot hits.
		Put(new Vector3(-2, 0, 118));
		float firedAt = -1;
		for (float t = 0; t < 2 && firedAt < 0; t += 1 / 60f)
		{
			Host.Step();
			if (Flying(rockets)) firedAt = Vector3.Angle(turret.forward, Player.transform.position - turret.position);
		}
		Assert.InRange(firedAt, 5, 10);
		Host.RunFor(1);
		Assert.True(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void KilledPatrolsStayWhereTheyWereParkedAndFireNoMore()
	{
		// Each patrol is killed awake in its room, with the player still there behind the screen.
		Level2(new Vector3(2.5f, 0, 57));
		foreach (string name in new[] { "Patrol", "MissilePatrol" })
		{
			GameObject patrol = Find(name);
			if (name == "MissilePatrol") Put(new Vector3(2.5f, 0, 81));
			Host.RunFor(0.5f);
			patrol.SendMessage("ApplyDamage", 1);
			int shots = Host.Log.Count;
			float aim = Aim(patrol);
			Host.RunFor(4);
			Assert.Equal(Vector3.zero, patrol.transform.position);
			Assert.Equal(aim, Aim(patrol));
			Assert.Equal(shots, Host.Log.Count);
		}
		NoErrors();
	}

	[Fact]
	public void KilledHunterHidesAndStopsAlsoWhenItsRoomIsEnteredAgain()
	{
		Level2(new Vector3(-4.5f, 0, 92));
		GameObject hunter = Find("Hunter");
		Rocket[] rockets = hunter.GetComponentInChildren<RocketLauncher>().rocketArray;
		Host.RunFor(1);
		hunter.SendMessage("ApplyDamage", 1);
		Host.RunFor(2);
		Assert.False(Shown(hunter));
		Assert.Equal(Vector3.zero, hunter.transform.position);

		// The player leaves the room and comes back: its TurnOn does not bring the hunter back.
		Put(new Vector3(4, 0, 68));
		Host.RunFor(1);
		Put(new Vector3(-4.5f, 0, 92));
		Host.RunFor(3);
		Assert.False(Shown(hunter));
		Assert.Equal(Vector3.zero, hunter.transform.position);
		Assert.False(Flying(rockets));
		Assert.False(PlayerHit);
		NoErrors();
	}

	[Fact]
	public void HunterTurnsOnARocketFiredAtItFromWithinItsReach()
	{
		// The player stands in sight of the hunter, 5 units east of it, and fires at it.
		Level2(new Vector3(3, 0, 95));
		GameObject hunter = Find("Hunter");
		Play.PointAt(hunter.transform.position);
		Host.RunFor(0.2f);
		Player.SendMessage("Fire");
		List<int> states = new List<int>();
		for (float t = 0; t < 1; t += 1 / 60f) { Host.Step(); states.Add(Play.Field<int>(hunter.GetComponent<EnemyAiHunter>(), "state")); }
		Assert.Contains(states, s => s == 3 || s == 4);
		NoErrors();
	}
}
