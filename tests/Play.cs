using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers: start the example's scenes and drive them as a player would.</summary>
static class Play
{
	public const string SaveFile = "SaveData.sav";

	/// <summary>Resets the engine with the example's scene table and loads one scene.</summary>
	public static void Start(string scene)
	{
		File.Delete(SaveFile);
		Host.Reset(Scenes.Table());
		SaveData.LoadLevel(0);
		SaveData.SetCurrentProfile(0);
		Host.Load(scene);
		Host.Step();
	}

	/// <summary>A left or right click at a GUI point (y down from the top).</summary>
	public static void Click(float x, float y, int button = 0) { Host.Click(button, x, Screen.height - y); }

	/// <summary>Clicks the middle of the last drawn texture of that name.</summary>
	public static void ClickOn(string texture, int button = 0)
	{
		Rect r = Host.Draws.Last(d => d.texture == texture).rect;
		Click(r.x + r.width / 2, r.y + r.height / 2, button);
	}

	/// <summary>Points the mouse at a world point's spot at turret height (1.5).</summary>
	public static void PointAt(Vector3 point)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(point.x, 1.5f, point.z));
		Host.Mouse(s.x, s.y);
	}

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
	{
		Xunit.Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " but got " + actual);
	}

	public static bool Drew(string textOrTexture) { return Host.Draws.Any(d => d.text == textOrTexture || d.texture == textOrTexture); }

	/// <summary>Reads a script's private instance field, for tests that watch its inner state.</summary>
	public static T Field<T>(object script, string name) { return (T)script.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script); }

	public static int[] SaveInts() { return (int[])typeof(SaveData).GetField("intSaveData", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
}
