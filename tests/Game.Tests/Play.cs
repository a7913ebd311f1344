using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as play/ does, on fresh PlayerPrefs, a fresh scene and the same random draws
// every run, and works the device as a player would. The PlayerPrefs file goes when the run ends.
public static class Play
{
	static readonly string prefs = Path.GetTempFileName();

	static Play()
	{
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(prefs);
	}

	public static void Start(string name, bool join)
	{
		Host.echo = false;
		File.WriteAllText(prefs, "");
		Host.prefsPath = prefs;
		UnityEngine.Random.seed = 4;
		Host.Reset();
		Program.Start(name, join);
	}

	// A key or button down for one frame.
	public static void Tap(string key)
	{
		Host.Press(key);
		Host.Step();
		Host.Release(key);
		Host.Step();
	}

	// A key or button held for `hold` seconds, then 0.1 s after its release.
	public static void Tap(string key, float hold)
	{
		Host.Press(key);
		Host.Run(hold);
		Host.Release(key);
		Host.Run(0.1f);
	}

	// Each step's texts (split at '|') are clicked in one frame; steps are 0.1 s apart.
	public static void Click(params string[] steps)
	{
		foreach (string step in steps)
		{
			Host.clicks.AddRange(step.Split('|'));
			Host.Run(0.1f);
		}
	}

	// Hosts as Ann, opens the hangar where she spawns and clicks the steps.
	public static void Hangar(params string[] steps)
	{
		Start("Ann", false);
		OpenHangar(steps);
	}

	// Once the player has spawned: opens the hangar and clicks the steps.
	public static void OpenHangar(params string[] steps)
	{
		Host.Run(0.5f);
		Tap("Use", 0.1f);
		Click(steps);
	}

	// The same, then "Finished": the vehicle, once the ramp has launched it.
	public static GameObject Launch(params string[] steps)
	{
		Hangar(steps);
		Click("Finished");
		Host.Run(6f);
		return GameSetup.myLFO;
	}
}
