// The start: the shortest stand-in for the game's main menu and for the Unity player. It stores the
// player's name, hosts a game on Connect.connectPort (or with --join connects to
// Connect.connectToIP:connectPort), loads the game level and runs frames while it reads device
// commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		bool join = false;
		string name = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--join") join = true;
			else if (args[i] == "--name" && i + 1 < args.Length) name = args[++i];
		}
		Host.frameDone = PrintConsole;
		Start(name, join);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Command(line)) break;
	}

	// What the main menu does: the name into PlayerPrefs, host or join, then the game level.
	public static void Start(string name, bool join)
	{
		Level.Build();
		if (name != null) PlayerPrefs.SetString("playerName", name);
		Application.LoadLevel(Level.MainMenu);
		Host.Step();
		Connect menu = (Connect)UnityEngine.Object.FindObjectOfType(typeof(Connect));
		if (join) Network.Connect(menu.connectToIP, menu.connectPort);
		else Network.InitializeServer(32, menu.connectPort, false);
		Application.LoadLevel(Level.Game);
		Host.Step();
	}

	// The game's console keeps its last messages; each new one is printed once.
	static List<string> consoleSeen = new List<string>();

	static void PrintConsole()
	{
		List<string> messages = (List<string>)typeof(DebugConsole).GetField("messages", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		List<string> before = new List<string>(consoleSeen);
		foreach (string message in messages)
			if (!before.Remove(message)) Console.WriteLine("console: " + message);
		consoleSeen = new List<string>(messages);
	}

	// One device command; false on "quit".
	public static bool Command(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "":
				return true;
			case "quit":
				return false;
			case "wait":
				Host.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				return true;
			case "show":
				foreach (string text in Host.lastScreen) Console.WriteLine("| " + text.Replace("\n", "\\n"));
				return true;
			case "press":
				Host.Press(rest);
				break;
			case "release":
				Host.Release(rest);
				break;
			case "axis":
				int cut = rest.LastIndexOf(' ');
				Host.axisValues[rest.Substring(0, cut)] = float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture);
				break;
			case "click":
				Host.clicks.Add(rest.Replace("\\n", "\n"));
				break;
			case "type":
				Host.typed = rest;
				break;
			case "slider":
				string[] slider = rest.Split(' ');
				Host.sliders[int.Parse(slider[0])] = float.Parse(slider[1], CultureInfo.InvariantCulture);
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				return true;
		}
		Host.Step();
		return true;
	}
}
