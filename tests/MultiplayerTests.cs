using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The multiplayer round "frobots_MP_1": lives, respawns, players taken out, the round's end, the HUD.</summary>
public class MultiplayerTests
{
	/// <summary>Waits run at 30 frames a second: a shot still moves well under a player's width a frame.</summary>
	const float Frame = 1 / 30f;

	/// <summary>Inside the killzoneMP strip along the front edge.</summary>
	static readonly Vector3 Pit = new Vector3(0, 0, -9);

	/// <summary>Starts the round with MaxLives 2, so a player's second loss takes it out.</summary>
	static GameObject[] StartRound()
	{
		Play.Start("frobots_MP_1");
		GameObject[] players = Enumerable.Range(0, 4).Select(i => GameObject.Find("MultiPlayerFrobot" + i)).ToArray();
		foreach (GameObject p in players) p.GetComponent<MultiPlayerHealthController>().MaxLives = 2;
		return players;
	}

	static void Fall(GameObject player)
	{
		player.transform.position = Pit;
		Host.Step();
	}

	static bool Out(GameObject player) { return !player.transform.parent.gameObject.active && GameObject.Find(player.name) == null; }

	static string IconUnderPortrait0() { return Host.Draws.Single(d => d.rect == new Rect(16, 80, 64, 64)).texture; }

	[Fact]
	public void LossesRespawnPlayersTheSecondTakesThemOutAndTheThirdOutEndsTheRound()
	{
		GameObject[] players = StartRound();
		for (int i = 0; i < 4; i++) Assert.True(Play.Drew("portrait" + i));
		Assert.Equal(4, Host.Draws.Count(d => d.text == "x 20"));
		Assert.Equal(4, Host.Draws.Count(d => d.texture == "mpweapon0"));

		// Player 0 falls into the killzone and is back at its spawn, in control (the others are not yet).
		Fall(players[0]);
		Assert.Equal(Scenes.MultiplayerSpawns[0], players[0].transform.position);
		Host.Press(KeyCode.Alpha2);
		Assert.Equal("mpweapon1", IconUnderPortrait0());
		Play.Click(500, 300, 1);
		Mine[] mines = players[0].GetComponentInChildren<MineLauncher>().mineArray;
		Assert.Contains(mines, m => m.isReadyToExplode());

		// Two shots 0.6 s apart cross the middle to player 1: the first costs it a life, the second lands in
		// its spawn wait and is not counted.
		Rocket[] shots = players[0].GetComponentInChildren<RocketLauncher>().rocketArray;
		Play.Click(500, 300);
		Host.RunFor(0.6f, Frame);
		Play.Click(500, 300);
		Fall(players[2]);
		Host.RunFor(2.9f, Frame);
		Assert.True(shots.All(s => s.isDead()));
		Assert.False(Out(players[1]));
		Fall(players[2]);
		Assert.True(Out(players[2]));
		Assert.Equal(Vector3.zero, players[2].transform.position);
		Host.RunFor(1.5f, Frame);
		Fall(players[1]);
		Assert.True(Out(players[1]));
		Assert.Equal("frobots_MP_1", Application.loadedLevelName);

		// A shot in flight and the mine are put away when the third player is out; the round goes on to the
		// next scene, scene 0 after the last.
		Play.Click(500, 300);
		Fall(players[3]);
		Host.RunFor(2.1f, Frame);
		Assert.Contains(shots, s => !s.isDead());
		Assert.Contains(mines, m => m.isReadyToExplode());
		Fall(players[3]);
		Assert.True(shots.All(s => s.isDead()));
		Assert.DoesNotContain(mines, m => m.isReadyToExplode());
		Assert.Equal("boot", Application.loadedLevelName);
	}
}
