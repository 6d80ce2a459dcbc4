using System.Linq;
using UnityEngine;

/// <summary>
/// The multiplayer round "frobots_MP_1": four players on one floor, one in each corner facing the middle
/// (0 top left, 1 bottom right, 2 top right, 3 bottom left, as the HUD lays them out), and a killzoneMP
/// strip along the front edge. Each player is the single player's parts (under its own parent with its
/// ammo), with a MultiPlayerHealthController in place of the PlayerHealthController. A crate stands by the left edge.
/// </summary>
public static partial class Scenes
{
	public static readonly Vector3[] MultiplayerSpawns =
		{ new Vector3(-5, 0, 5), new Vector3(5, 0, -5), new Vector3(5, 0, 5), new Vector3(-5, 0, -5) };

	public static void Multiplayer()
	{
		Add<MultiPlayerGame>(Obj("MultiPlayerGame"));
		// The projectiles read the enemy pause from Game.
		Add<Game>(Obj("Game"));
		GameObject cam = Obj("Main Camera", null, new Vector3(0, 16, -12));
		cam.tag = "MainCamera";
		cam.transform.LookAt(Vector3.zero);
		Add<Camera>(cam);
		LocalizationMultiPlayer hud = Add<LocalizationMultiPlayer>(Obj("LocalizationMultiPlayer"));
		hud.frobotIcon = Enumerable.Range(0, 4).Select(i => (Texture)Tex("portrait" + i, 64, 64)).ToArray();
		hud.weaponIcons = Enumerable.Range(0, 4).Select(i => (Texture)Tex("mpweapon" + i, 64, 64)).ToArray();
		hud.lifeStr = Enumerable.Repeat("x 20", 4).ToArray();
		hud.selectedAltWeapon = new int[4];
		Box(Obj("Floor", null, new Vector3(0, -0.5f, 0)), new Vector3(20, 1, 20), false);
		Add<killzoneMP>(Box(Obj("killzoneMP", null, new Vector3(0, 1, -9)), new Vector3(20, 2, 2), true).gameObject);
		// A crate by the left edge that the strip sends back; damage respawns it where it stands.
		GameObject crateSpot = Obj("CrateSpot", null, new Vector3(-8, 0.5f, 0));
		RespawningCrate(crateSpot.transform.position, crateSpot, crateSpot);
		for (int i = 0; i < 4; i++)
		{
			// Built at the origin under its own parent, then moved with its parts to its corner.
			GameObject frobot = Player("MultiPlayerFrobot" + i);
			frobot.transform.parent.position = MultiplayerSpawns[i];
			frobot.transform.LookAt(Vector3.zero);
			Object.DestroyImmediate(frobot.GetComponent<PlayerHealthController>());
			Add<MultiPlayerHealthController>(frobot);
		}
	}
}
