using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The multiplayer round "frobots_MP_1": control, lives, respawns, players taken out, the round's end, the HUD.</summary>
public class MultiplayerTests
{
	/// <summary>Waits run at 30 frames a second: a shot still moves well under a player's width a frame.</summary>
	const float Frame = 1 / 30f;

	/// <summary>Inside the killzoneMP strip along the front edge.</summary>
	static readonly Vector3 Pit = new Vector3(0, 0, -9);

	static GameObject[] StartRound()
	{
		Play.Start("frobots_MP_1");
		return Enumerable.Range(0, 4).Select(i => GameObject.Find("MultiPlayerFrobot" + i)).ToArray();
	}

	static void Fall(GameObject player)
	{
		player.transform.position = Pit;
		Host.Step();
	}

	static bool Out(GameObject player) { return !player.transform.parent.gameObject.active && GameObject.Find(player.name) == null; }

	/// <summary>Each player's lives text beside its portrait: 0 top left, 1 bottom right, 2 top right, 3 bottom left.</summary>
	static readonly Vector2[] LivesAt = { new Vector2(80, 48), new Vector2(992, 656), new Vector2(992, 48), new Vector2(80, 656) };

	static string[] Lives() { return LivesAt.Select(p => Host.Draws.Single(d => d.rect == new Rect(p.x, p.y, 32, 24)).text).ToArray(); }

	[Fact]
	public void LossesRespawnPlayersTheSecondTakesThemOutAndTheThirdOutEndsTheRound()
	{
		GameObject[] players = StartRound();
		for (int i = 0; i < 4; i++) Assert.True(Play.Drew("portrait" + i));
		Assert.Equal(new[] { "x 20", "x 20", "x 20", "x 20" }, Lives());
		Assert.Equal(4, Host.Draws.Count(d => d.texture == "mpweapon0"));

		// A crate dropped into the strip comes back to its start.
		Transform crate = GameObject.Find("Crate").transform;
		Vector3 crateAt = crate.position;
		crate.position = Pit + Vector3.up;
		Host.RunFor(2.1f, Frame);
		Play.Near(crateAt, crate.position);

		// The round has no pause menu: Escape, pressed once and twice, leaves it running.
		Host.Press(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Host.Press(KeyCode.Escape);

		// Every robot has control from the start and answers the same input: all walk right, 0 and 3 turning
		// right, 1 and 2 walking backwards facing left; key 2 sets each robot's own icon.
		Host.Axis("Horizontal", 1);
		Host.RunFor(0.5f, Frame);
		Host.Axis("Horizontal", 0);
		for (int i = 0; i < 4; i++) Assert.True(players[i].transform.position.x - Scenes.MultiplayerSpawns[i].x > 0.5f);
		Host.Press(KeyCode.Alpha2);
		Assert.Equal(4, Host.Draws.Count(d => d.texture == "mpweapon1"));
		Play.Click(500, 300, 1);
		Mine[] mines = players[0].GetComponentInChildren<MineLauncher>().mineArray;
		Assert.Contains(mines, m => m.isReadyToExplode());

		// Player 2 falls into the killzone and is back at its spawn facing the middle; only its lives text
		// changes.
		Fall(players[2]);
		Assert.Equal(Scenes.MultiplayerSpawns[2], players[2].transform.position);
		Host.Step();
		Assert.Equal(new[] { "x 20", "x 20", "x 19", "x 20" }, Lives());

		// After its spawn wait two shots 0.6 s apart: player 2's cross the middle to player 3, player 0's run
		// along the top edge to player 2 (the bottom pair's meet midway). Each first shot costs a life, each
		// second lands in a spawn wait and is not counted.
		Rocket[] shots = players.SelectMany(p => p.GetComponentInChildren<RocketLauncher>().rocketArray).ToArray();
		Host.RunFor(2, Frame);
		Play.Click(500, 300);
		Host.RunFor(0.6f, Frame);
		Play.Click(500, 300);
		Host.RunFor(2.9f, Frame);
		Assert.True(shots.All(s => s.isDead()));
		Assert.Equal(new[] { "x 20", "x 20", "x 18", "x 19" }, Lives());

		// With MaxLives 2 the next loss after their spawn waits takes players 2 and 3 out; the round goes on.
		foreach (GameObject p in players) p.GetComponent<MultiPlayerHealthController>().MaxLives = 2;
		Host.RunFor(1.5f, Frame);
		Fall(players[2]);
		Assert.True(Out(players[2]));
		Assert.Equal(Vector3.zero, players[2].transform.position);
		Fall(players[3]);
		Assert.True(Out(players[3]));
		Assert.Equal("frobots_MP_1", Application.loadedLevelName);

		// A shot in flight and the mine are put away when the third player is out; the round goes on to the
		// next scene, scene 0 after the last.
		Play.Click(500, 300);
		Fall(players[1]);
		Host.RunFor(2.1f, Frame);
		Assert.Contains(shots, s => !s.isDead());
		Assert.Contains(mines, m => m.isReadyToExplode());
		Fall(players[1]);
		Assert.True(shots.All(s => s.isDead()));
		Assert.DoesNotContain(mines, m => m.isReadyToExplode());
		Assert.Equal("boot", Application.loadedLevelName);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}

	[Fact]
	public void AMineBlastCostsAPlayerALife()
	{
		StartRound();
		// Every robot drops a remote mine at its feet, then sets it off.
		Host.Press(KeyCode.Alpha2);
		Play.Click(500, 300, 1);
		Host.RunFor(0.6f, Frame);
		Play.Click(500, 300, 1);
		Host.Step();
		Assert.Equal(new[] { "x 19", "x 19", "x 19", "x 19" }, Lives());
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("[error]"));
	}
}
