using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part. Builds scene 0, steps frames at a fixed delta and reads
/// typed commands on stdin. Coordinates are screen pixels with y down from the top, as the screen print
/// shows them. An optional argument names the scene to start in, as the engine's player can start on any scene
/// of the build.
/// </summary>
public static class Program
{
	const float Dt = 1 / 60f;

	public static void Main(string[] args)
	{
		Host.Echo = true;
		Host.Reset(Scenes.Table());
		Console.WriteLine("commands: mouse X Y | click [right] X Y | press KEY | hold KEY | release KEY | axis NAME VALUE | run N | screen | quit");
		if (args.Length > 0) Host.Load(args[0]);
		else Host.Load(0);
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try { if (!Command(w)) break; }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + line); }
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static void MouseAt(string x, string y) { Host.Mouse(F(x), Screen.height - F(y)); }

	static bool Command(string[] w)
	{
		switch (w[0])
		{
			case "mouse": MouseAt(w[1], w[2]); Host.Step(Dt); break;
			case "click":
				bool right = w[1] == "right";
				MouseAt(w[right ? 2 : 1], w[right ? 3 : 2]);
				Host.MouseButton(right ? 1 : 0, true); Host.Step(Dt);
				Host.MouseButton(right ? 1 : 0, false); Host.Step(Dt);
				break;
			case "press": Host.Key(w[1].ToLowerInvariant(), true); Host.Step(Dt); Host.Key(w[1].ToLowerInvariant(), false); Host.Step(Dt); break;
			case "hold": Host.Key(w[1].ToLowerInvariant(), true); Host.Step(Dt); break;
			case "release": Host.Key(w[1].ToLowerInvariant(), false); Host.Step(Dt); break;
			case "axis": Host.Axis(w[1], F(w[2])); break;
			case "run": Host.Run(int.Parse(w[1]), Dt); break;
			case "screen": foreach (string s in Host.ScreenText()) Console.WriteLine("  " + s); break;
			case "quit": return false;
			default: Console.WriteLine("? " + string.Join(" ", w)); break;
		}
		return true;
	}
}
