using System;
using UnityEngine;

/// <summary>
/// Does the engine's part of the start and no more: a game object holding Bootup, as the first
/// scene has it, then frames until Bootup has switched scenes. Prints each scene loaded.
/// </summary>
public static class Program
{
	public static void Main()
	{
		new GameObject("Bootup").AddComponent<Bootup>();

		for (int frame = 1; frame <= 10 && Application.LoadedLevels.Count == 0; frame++)
		{
			EngineLoop.Step();
			foreach (string scene in Application.LoadedLevels)
				Console.WriteLine("frame " + frame + ": loaded scene " + scene);
		}
	}
}
