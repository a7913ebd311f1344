using System.IO;
using UnityEngine;

// Starts the game as play/ does, on fresh PlayerPrefs and a fresh scene.
public static class Play
{
	public static void Start(string name, bool join)
	{
		Host.echo = false;
		Host.prefsPath = Path.GetTempFileName();
		Host.Reset();
		Program.Start(name, join);
	}
}
