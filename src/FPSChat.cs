// The game's chat: a window of chat and game lines on the GameSetup object, with a field to type
// and send a line to every player.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FPSChat : MonoBehaviour
{
	// The chat of the loaded level, for the static messages.
	private static FPSChat thisScript;

	// Only the newest lines are kept.
	private const int maxEntries = 8;

	private List<FPSChatEntry> entries = new List<FPSChatEntry>();

	private bool showChat = false;

	private string inputField = string.Empty;

	private string playerName = string.Empty;

	private Rect windowRect;

	public virtual void Awake()
	{
		thisScript = this;
		windowRect = new Rect(10, Screen.height - 230, 300, 220);
	}

	// Local system line (no sender), shown only here.
	public static void StaticGameMessage(string msg)
	{
		if (thisScript != null)
		{
			thisScript.ApplyGlobalChatText(string.Empty, msg);
		}
		else
		{
			Debug.Log(msg);
		}
	}

	// Chat line from the local player to every player.
	public static void StaticMsg(string msg)
	{
		if (thisScript != null)
		{
			thisScript.SendChat(msg);
		}
		else
		{
			Debug.Log(msg);
		}
	}

	public virtual void ShowChatWindow()
	{
		playerName = PlayerInfos.thisName;
		showChat = true;
		inputField = string.Empty;
	}

	// Game line (no sender) to every player.
	public virtual void addGameChatMessage(string msg)
	{
		networkView.RPC("ApplyGlobalChatText", RPCMode.All, string.Empty, msg);
	}

	public virtual void SendChat(string msg)
	{
		msg = msg.Replace("\n", string.Empty).Trim();
		if (msg.Length == 0)
		{
			return;
		}
		if (playerName == string.Empty)
		{
			playerName = PlayerInfos.thisName;
		}
		// An empty name would read as a game line.
		string name = playerName == string.Empty ? "Player" : playerName;
		networkView.RPC("ApplyGlobalChatText", RPCMode.All, name, msg);
	}

	[RPC]
	public virtual void ApplyGlobalChatText(string name, string msg)
	{
		FPSChatEntry entry = new FPSChatEntry();
		entry.name = name;
		entry.text = msg;
		entries.Add(entry);
		if (entries.Count > maxEntries)
		{
			entries.RemoveAt(0);
		}
		Debug.Log(EntryLine(entry));
	}

	public virtual void OnGUI()
	{
		if (!showChat)
		{
			return;
		}
		windowRect = GUILayout.Window(5, windowRect, ChatWindow, "Chat");
	}

	public virtual void ChatWindow(int id)
	{
		foreach (FPSChatEntry entry in entries)
		{
			GUILayout.Label(EntryLine(entry));
		}
		GUILayout.BeginHorizontal();
		inputField = GUILayout.TextField(inputField);
		bool send = GUILayout.Button("Send");
		GUILayout.EndHorizontal();
		Event e = Event.current;
		if (e != null && e.type == EventType.KeyDown && e.keyCode == KeyCode.Return)
		{
			send = true;
		}
		if (send && inputField.Trim().Length > 0)
		{
			SendChat(inputField);
			inputField = string.Empty;
		}
	}

	private static string EntryLine(FPSChatEntry entry)
	{
		return entry.name == string.Empty ? entry.text : entry.name + ": " + entry.text;
	}
}
