using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>level3: the boss, Paula's cutscene (CutsceneManager on a GirlCutscene), meeting her (MeetGirl1 -> FindGirl1)
/// through to the exit, the CutsceneEnemy, and the small helpers (FPS, StartMusic, TestReflection).</summary>
public class CutsceneTests
{
	static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]")); }

	/// <summary>Loads level3; beforeFirstFrame sees the built scene before its first frame.</summary>
	static void Level3(Action beforeFirstFrame = null)
	{
		System.IO.File.Delete(Play.SaveFile);
		Host.Reset(Scenes.Table());
		SaveData.LoadLevel(0);
		Host.Load("level3");
		beforeFirstFrame?.Invoke();
		Host.Step();
	}

	/// <summary>level3 through its intro until control is handed back.</summary>
	static void AfterIntro()
	{
		Level3();
		Host.RunFor(7.5f, 0.1f);
		Until(GameObject.Find("InGameMenus").GetComponent<InGameMenus>().isLevelIntroDone, 1, "the end of the level intro");
	}

	/// <summary>Steps frames until the condition holds, at most the given seconds.</summary>
	static void Until(Func<bool> condition, float seconds, string what)
	{
		for (float t = 0; !condition(); t += Time.deltaTime)
		{
			Assert.True(t < seconds, what + " did not happen within " + seconds + " s");
			Host.Step();
		}
	}

	static bool Shown(GameObject enemy) { return enemy.GetComponentInChildren<MeshRenderer>().enabled; }
	/// <summary>The compass bearing of an enemy's barrel.</summary>
	static float Aim(GameObject enemy) { Vector3 up = enemy.GetComponentsInChildren<Transform>().First(t => t.name == "mount0").up; return Mathf.Atan2(up.x, up.z) * Mathf.Rad2Deg; }

	[Fact]
	public void BossPatrolsFiresAnswersEachHitAndDiesOnTheThird()
	{
		AfterIntro();
		GameObject boss = GameObject.Find("brobot"), guard = GameObject.Find("BossGuard");
		Transform doorHalf = GameObject.Find("BossRoom").transform.Find("EnemyDoor/DoorObj/TrigObjPos");
		float closed = doorHalf.position.x;
		Assert.False(Shown(boss));
		// The player steps into the boss room behind the cover wall: the room wakes the boss.
		Player.transform.position = new Vector3(0, 0, 21);
		Host.RunFor(2);
		Assert.True(Shown(boss));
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
			// It recovers when the hit clip ends and answers with a multi-shot halfway through its shoot clip.
			Host.RunFor(0.6f);
			Assert.Equal("body", boss.GetComponentInChildren<MeshRenderer>().sharedMaterial.name);
			Assert.Equal(shots, Host.Log.Count(l => l == "[log] FireMultiShot"));
			Host.RunFor(1);
			Assert.Equal(shots + 1, Host.Log.Count(l => l == "[log] FireMultiShot"));
			Assert.True(Host.Log.Count(l => l == "[log] FOUND ROCKET") >= rockets + 3);
		}
		Assert.True(boss.GetComponent<BrobotHealthController>().dead);

		// The boss's last words; each click pages them.
		Host.RunFor(0.5f);
		Assert.True(Play.Drew("You win this time, little robot."));
		Play.Click(500, 400);
		Assert.True(Play.Drew("My doors are open. Go on."));
		Play.Click(500, 400);
		Assert.False(Play.Drew("My doors are open. Go on."));

		// It teleports away to the spawn and hides, its door is open and the guard has stopped.
		float aim = Aim(guard);
		Host.RunFor(1.5f);
		Assert.Equal(GameObject.Find("SpawnSpot").transform.position, boss.transform.position);
		Assert.False(Shown(boss));
		Assert.True(doorHalf.position.x < closed - 1);
		Assert.Equal(aim, Aim(guard));
		NoErrors();
	}

	[Fact]
	public void BossWithoutItsBrobotScriptStillOpensItsDoorAndStopsTheGuardOnTheThirdHit()
	{
		// The boss's health tolerates a boss object without its Brobot script.
		GameObject boss = null;
		Level3(() => { boss = GameObject.Find("brobot"); UnityEngine.Object.DestroyImmediate(boss.GetComponent<Brobot>()); });
		Host.RunFor(7.5f, 0.1f);
		GameObject guard = GameObject.Find("BossGuard");
		Transform doorHalf = GameObject.Find("BossRoom").transform.Find("EnemyDoor/DoorObj/TrigObjPos");
		float closed = doorHalf.position.x;
		Player.transform.position = new Vector3(0, 0, 21);
		Host.RunFor(1);
		for (int hit = 1; hit <= 3; hit++)
		{
			boss.SendMessage("ApplyDamage", 42);
			Host.RunFor(0.6f);
		}
		Assert.True(boss.GetComponent<BrobotHealthController>().dead);
		float aim = Aim(guard);
		Host.RunFor(1.5f);
		Assert.True(doorHalf.position.x < closed - 1);
		Assert.Equal(aim, Aim(guard));
		NoErrors();
	}

	[Fact]
	public void CutsceneWaitsWalksPlaysAClipTalksWalksAgainAndTurnsToLookAndTheCutsceneEnemyFires()
	{
		Level3();
		GirlCutscene girl = GameObject.Find("Paula").GetComponent<GirlCutscene>();
		Vector3 start = girl.transform.position, a = GameObject.Find("MarkerA").transform.position, b = GameObject.Find("MarkerB").transform.position;
		float t0 = Time.time;
		List<(float time, Vector3 at, bool wave, Vector3 facing)> frames = new List<(float, Vector3, bool, Vector3)>();
		for (int i = 0; i < 300; i++)
		{
			Host.Step();
			frames.Add((Time.time - t0, girl.transform.position, girl.animation.IsPlaying("wave"), girl.transform.forward));
		}

		// Waits its second, then walks to A (4 to the right) over many frames, facing the way.
		int leaves = frames.FindIndex(f => f.at != start), atA = frames.FindIndex(f => f.at == a);
		Assert.InRange(frames[leaves].time, 1, 1.1f);
		Assert.True(atA - leaves > 60, "walked to A in " + (atA - leaves) + " frames");
		Play.Near(Vector3.right, frames[leaves + 30].facing);
		// The clip plays at A, after the walk and before the next one.
		int waves = frames.FindIndex(f => f.wave), leavesA = frames.FindIndex(atA, f => f.at != a);
		Assert.InRange(waves, atA + 1, leavesA - 1);
		// The second walk, to B (4 ahead), also takes many frames (it once ended at once with the first walk's weight).
		int atB = frames.FindIndex(f => f.at == b);
		Assert.True(atB - leavesA > 60, "walked to B in " + (atB - leavesA) + " frames");
		Play.Near(Vector3.forward, frames[leavesA + 30].facing);
		Assert.True(frames.Skip(leavesA).Take(atB - leavesA).All(f => Mathf.Abs(f.at.x - a.x) < 1e-4f && f.at.z > a.z && f.at.z < b.z));
		// Then she turns to look at C, to her left, and stays at B.
		Play.Near(b, girl.transform.position);
		Play.Near(Vector3.left, girl.transform.forward);

		// Asked to, the CutsceneEnemy beside her fires its alt weapon from its mount, which it holds turned -90 about x
		// (its local up then points along world -z, and the launcher fires along -up).
		GameObject enemy = GameObject.Find("CutsceneEnemy");
		Rocket shot = GameObject.Find("CutsceneEnemyRocket").GetComponent<Rocket>();
		enemy.SendMessage("AttackPlayer");
		Assert.False(shot.isDead());
		Play.Near(enemy.transform.Find("controller/rotation/mount0").position, shot.transform.position);
		Play.Near(new Vector3(0, 0, 6), shot.velocity);
		float z = shot.transform.position.z;
		Host.Step();
		Assert.True(shot.transform.position.z > z + 0.05f);
		NoErrors();
	}

	[Fact]
	public void MeetingTheGirlWalksInTalksTakesTheRewardDancesAndWalksOffIntoTheExit()
	{
		AfterIntro();
		GameObject player = Player, girl = GameObject.Find("Paula"), reward = GameObject.Find("Reward");
		// Past the boss room's door, the player walks on into the girl's door: the camera pans and the bot is
		// walked into her room.
		player.transform.position = new Vector3(0, 0, 31.5f);
		Host.Axis("Vertical", 1);
		Until(() => player.transform.position.z > 35, 3, "the walk into the girl's room");
		Host.Axis("Vertical", 0);
		// Once the camera is there, FindGirl1 walks the player to the first spot, faces the girl and she talks.
		Until(() => Play.Drew("Hello, robot."), 3, "the girl's first page");
		Play.Near(GameObject.Find("MoveSpot1").transform.position, player.transform.position, 0.01f);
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

		// MeetGirl1's own pages, then both dance and the player walks off ahead into the exit, which ends the level.
		Until(() => Play.Drew("Take this."), 0.5f, "MeetGirl1's first page");
		Play.Click(500, 300);
		Assert.True(Play.Drew("Let's dance!"));
		Play.Click(500, 300);
		Assert.True(girl.animation.IsPlaying("dance"));
		Assert.True(player.animation.IsPlaying("victory"));
		Until(() => player.GetComponent<FrobotMoveController>().IAmExitingLevel(), 2, "the walk off into the exit");
		Play.Near(Vector3.forward, player.transform.forward);
		Until(() => Host.Log.Contains("[scene] endMenu"), 5, "the end menu");
		NoErrors();
	}

	[Fact]
	public void FpsShowsTheFrameRateMusicStartsAfterTheFirstFrameAndReflectionRaysRun()
	{
		AudioSource music = null;
		FirstFrameProbe probe = null;
		Level3(() =>
		{
			music = GameObject.Find("Music").audio;
			probe = music.gameObject.AddComponent<FirstFrameProbe>();
			probe.music = music;
		});
		Assert.False(probe.playingInFirstFrame);
		Assert.True(music.isPlaying);

		Host.RunFor(0.55f);
		Assert.True(Play.Drew("60.00"));
		// The count is an average over each half second: the first one at 30 frames a second mixes both rates.
		Host.RunFor(1.05f, 1 / 30f);
		Assert.True(Play.Drew("30.00"));
		// The TestReflection turret found its nodes and casts its rays every frame without a fault.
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
