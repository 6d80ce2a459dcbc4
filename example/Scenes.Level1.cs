using UnityEngine;

/// <summary>level1's own parts: Room1 ahead (+z) with its enemy and door, a crate, the exit beyond.</summary>
public static partial class Scenes
{
	static void Level1()
	{
		Room();
		Crate(new Vector3(2, 0.5f, 0));
		Exit(new Vector3(0, 0, 24));
	}
}
