/*
 * Builds every scene of the game from code. Table pairs each scene name with a method that creates
 * that scene's objects. Those methods use Obj, Add and Tex to make game objects, attach the game's
 * components and fill their fields with blank named textures and fixed data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scenes of the build, made in code (engine scenes are not written): the plainest objects that
/// let each scene's scripts run, with blank placeholder art.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The array order becomes each scene's index once the table is handed to Host.Reset: boot is
	/// 0, MainMenu 1 and level1 2, so Application.LoadLevel(2) builds level1.
	/// </summary>
	public static KeyValuePair<string, Action>[] Table()
	{
		return new[]
		{
			Scene("boot", Boot),
			Scene("MainMenu", MainMenu),
			Scene("level1", () => Level(1)),
			Scene("level2", () => Level(2)),
			Scene("level3", () => Level(3)),
			Scene("endMenu", EndMenu),
			Scene("frobots_MP_1", Multiplayer),
		};
	}

	static KeyValuePair<string, Action> Scene(string name, Action build) { return new KeyValuePair<string, Action>(name, build); }

	/// <summary>
	/// The texture holds only a name and size, and a GUI draw of it records that name, which the
	/// host's screen text shows in brackets.
	/// </summary>
	public static Texture2D Tex(string name, int width = 64, int height = 64) { return new Texture2D(name, width, height); }

	public static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>Scene 0: the save data (it opens "MainMenu") and the logo.</summary>
	public static void Boot()
	{
		SaveGameData();
		Logo();
	}

	public static SaveData SaveGameData()
	{
		SaveData save = Add<SaveData>(Obj("SaveGameData"));
		// Three comment lines a level, 25 levels.
		save.comText = Enumerable.Range(0, 75).Select(i => "level " + (i / 3 + 1) + " note " + (i % 3 + 1)).ToArray();
		return save;
	}

	public static LogosMenu Logo()
	{
		// On the default 1024 by 768 screen, the centre point 0.5, 0.5 plus this inset places the
		// 256 by 128 logo at x 384 and y 320 from the top, which centres it.
		GameObject logo = Obj("Logo", null, new Vector3(0.5f, 0.5f, 0));
		Add<GUITexture>(logo).pixelInset = new Rect(-128, -64, 256, 128);
		LogosMenu menu = Add<LogosMenu>(logo);
		menu.IxnovikLogo = Tex("logo1", 256, 128);
		menu.UnityLogo = Tex("logo2", 256, 128);
		return menu;
	}

	static myButton[] Buttons(string name, int count, int width, int height)
	{
		return Enumerable.Range(0, count).Select(i => new myButton { texture = Tex(name + i, width, height) }).ToArray();
	}

	public static void MainMenu()
	{
		GameObject go = Obj("MainMenus");
		myText text = Add<myText>(Obj("MenuText"));
		text.text = new[] { "Single Player", "Back", "Next", "Page 1", "Page 2", "Page 3", "Page 4", "Page 5", "-", "Loading" };
		MainMenus menu = Add<MainMenus>(go);
		menu.backgroundList = Enumerable.Range(0, 6).Select(i => Tex("background" + i, 640, 480)).ToArray();
		menu.cursor = Tex("cursor", 32, 32);
		menu.Logo = Tex("menulogo", 400, 128);
		menu.mainButtons = Buttons("main", 3, 120, 48);
		menu.profileButtons = Buttons("profile", 3, 120, 48);
		// 0-1 page arrows, 2-6 level slots, 7-11 hairpick markers, 12-16 time markers, 17-26 spare.
		menu.singlePlayerButtons = Buttons("arrow", 2, 100, 40)
			.Concat(Buttons("slot", 5, 100, 120))
			.Concat(Buttons("hairpick", 5, 24, 24))
			.Concat(Buttons("target", 5, 24, 24))
			.Concat(Buttons("spare", 10, 24, 24)).ToArray();
		// These are empty arrays rather than null, so reading their Length or looping over them
		// gives nothing instead of an exception.
		menu.multiPlayerButtons = new myButton[0];
		menu.optionsButtons = new myButton[0];
		menu.textArray = text;
		menu.singleplayerMenuTitle = new GUIStyle();
		menu.singleplayerLevelTitle = new GUIStyle();
		menu.singleplayerNormalFont = new GUIStyle();
		menu.singleplayerBoldFont = new GUIStyle();
		// Target times in seconds by level number (index 0 unused).
		menu.LevelTimes = Enumerable.Range(0, 26).Select(i => 120).ToArray();
	}

	public static void EndMenu()
	{
		Add<EndMenu>(Obj("EndMenu"));
	}
}
