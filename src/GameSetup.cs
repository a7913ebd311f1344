/*
 * Sets up each networked match scene and holds the state other scripts read through statics. On
 * every level load OnLevelWasLoaded resets the shared registries, copies the scene's render and
 * sun settings, finds helper components and then branches by role: a server or client announces
 * its name and broadcasts OnNetworkLoadedLevel, and an unconnected game returns to the menu. On
 * the server, players join playerList through TellOurName, then get an id and a team through
 * TellOurId, ChooseTeam and RecieveTeamServer. Static helpers reach the instance through
 * thisScript, so they need a level to have loaded first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GameSetup : MonoBehaviour
{
	/// <summary>
	/// Copied from RenderSettings on each level load and kept static so other scripts can read the
	/// scene's fog and ambient values without a reference to this object.
	/// </summary>
	public static Color fogColor;

	public static Color ambientColor;

	public static float fogDense;

	public static bool fogOn;

	/// <summary>
	/// Static copy of the instance field noGround, refreshed on every level load.
	/// </summary>
	public static bool noground = false;

	public static Material skyMat;

	public static Color origiSky;

	public static Light sunObject;

	public static float sunInt;

	/// <summary>
	/// Set on every peer by the ActivateSwell RPC and cleared on each level load.
	/// </summary>
	public static bool isSwelling = false;

	/// <summary>
	/// The instance that last ran OnLevelWasLoaded; every static wrapper below dereferences it.
	/// </summary>
	public static GameSetup thisScript;

	public static GameModeManager gameModeManager;

	/// <summary>
	/// Only CheckDedicated writes this, and only to true, so once set it stays set across level
	/// loads.
	/// </summary>
	public static bool isDedicated = false;

	public static Transform altTrans;

	/// <summary>
	/// Compared for exact equality with the value each joining player sends in TellOurName; any
	/// difference gets that player disconnected.
	/// </summary>
	public float VERSION = 1f;

	public GameModeManager gameManager;

	public Transform playerPref;

	public string gameName = "Lift";

	public FPSChat chatScript;

	public scoreBoard scoreboard;

	public string playerName = string.Empty;

	/// <summary>
	/// Holds -2 until SetPlayerID replaces it with the value saved in PlayerPrefs.
	/// </summary>
	public float playerId = -2;

	public ambience ambienceScript;

	public bool noGround = false;

	public int lastLevelPrefix = 0;

	public AudioListener audioListener;

	public static bool useShadows = false;

	public static GUISkin mainSkin;

	public GUISkin skin;

	public static Transform currentPlayerCam;

	public static Camera currentPlayerCamera;

	public static GameObject myLFO;

	/// <summary>
	/// Registries of scene objects, rebuilt empty on each level load. Each Add method skips a
	/// Transform already present, and LFO and cor entries are also mirrored into
	/// targetableTransforms.
	/// </summary>
	public static UnityScript.Lang.Array lfoTransforms = new UnityScript.Lang.Array();

	public static UnityScript.Lang.Array missileTransforms = new UnityScript.Lang.Array();

	public static UnityScript.Lang.Array targetableTransforms = new UnityScript.Lang.Array();

	public static UnityScript.Lang.Array corTransforms = new UnityScript.Lang.Array();

	/// <summary>
	/// Index is teamId - 1, so team 1 is at index 0 and team 2 at index 1.
	/// </summary>
	public static FPSTeamNode[] teams;

	/// <summary>
	/// Server-side FPSPlayerNode entry per player, added in TellOurName and ordered by playerTeam
	/// whenever a team changes.
	/// </summary>
	public System.Collections.ArrayList playerList = new System.Collections.ArrayList();

	/// <summary>
	/// One vote counter per level in the build, indexed by level index and cleared on each load.
	/// </summary>
	private static int[] mapVoteList;

	public virtual void OnLevelWasLoaded()
	{
		//Just incase whoever placed the gamesetup object in the scene didn't make any children
		altTrans = transform;
		if (!altTrans)
		{
			altTrans = new GameObject("altTrans").transform;
		}
		//Reset the lists
		lfoTransforms = new UnityScript.Lang.Array();
		missileTransforms = new UnityScript.Lang.Array();
		corTransforms = new UnityScript.Lang.Array();
		targetableTransforms = new UnityScript.Lang.Array();
		//Clear team scores
		mapVoteList = new int[Application.levelCount];
		// Nulling teams makes the server's next ChooseTeam call rebuild them through SetupTeams;
		// clients rebuild theirs in ClientSetupTeams below.
		teams = null;
		myLFO = null;
		isSwelling = false;
		noground = noGround;
		//Get the gamemodemanager
		if (!gameManager)
		{
			GameObject modesObject = GameObject.Find("GameModes");
			gameManager = modesObject ? (GameModeManager)modesObject.GetComponent(typeof(GameModeManager)) : null;
			// No return follows the menu load, so the rest of this method still runs in this
			// frame.
			if (!gameManager)
			{
				DebugConsole.LogError("Couldn't find the gamemode manager. Exiting to main menu");
				Application.LoadLevel("Main_Menu");
			}
		}
		gameModeManager = gameManager;
		//Get environment variables
		skyMat = RenderSettings.skybox;
		// Expects the scene to have a skybox material with a _Tint color.
		origiSky = skyMat.GetColor("_Tint");
		fogDense = RenderSettings.fogDensity;
		fogColor = RenderSettings.fogColor;
		ambientColor = RenderSettings.ambientLight;
		fogOn = RenderSettings.fog;
		try
		{
			// GameObject.Find returns null when nothing matches, so reading .light then throws and
			// control drops into the catch, which tries an object named "Sun" instead.
			sunObject = GameObject.Find("Light Sun").light;
		}
		catch (Exception)
		{
			if (DebugConsole.debugMode)
			{
				DebugConsole.LogWarning("Could not find Light Sun Object");
			}
			GameObject sunGameObject = GameObject.Find("Sun");
			sunObject = sunGameObject ? sunGameObject.light : null;
		}
		if (sunObject)
		{
			sunInt = sunObject.intensity;
		}
		else
		{
			// With no sun found, a disabled zero-intensity light is created so sunObject is never
			// null after this point.
			GameObject newSun = new GameObject("Sun");
			sunObject = (Light)newSun.AddComponent(typeof(Light));
			sunObject.intensity = 0;
			sunObject.enabled = false;
		}
		//Get the ambience
		if (!ambienceScript)
		{
			GameObject audioObject = GameObject.Find("Audio");
			ambienceScript = audioObject ? (ambience)audioObject.GetComponent(typeof(ambience)) : null;
			if (!ambienceScript)
			{
				DebugConsole.LogWarning("Could not find ambience script. this will probably cause problems");
			}
		}
		// Must be set before any static wrapper runs, since each one calls through thisScript.
		thisScript = this;
		playerName = PlayerPrefs.GetString("playerName");
		mainSkin = skin;
		chatScript = (FPSChat)GetComponent(typeof(FPSChat));
		scoreboard = (scoreBoard)GetComponent(typeof(scoreBoard));
		Screen.lockCursor = true;
		// Has to run before the role branch, which reads isDedicated.
		CheckDedicated();
		if (Network.isServer)
		{
			// A non-dedicated host is also a player, so it sends its own name with RPCMode.All;
			// the copy that runs locally adds the host to playerList in TellOurName.
			if (!isDedicated)
			{
				chatScript.ShowChatWindow();
				if (DebugConsole.debugMode)
				{
					DebugConsole.LogMessage("sending ourself our name");
				}
				networkView.RPC("TellOurName", RPCMode.All, playerName, VERSION);
			}
			else
			{
				// A dedicated server has no local player; its listener is enabled but global
				// volume is zero.
				audioListener.enabled = true;
				AudioListener.volume = 0f;
			}
			// Every scene object, this one included, receives OnNetworkLoadedLevel; here it spawns
			// the local player unless the game is dedicated.
			UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			for (int i = 0; i < objects.Length; i++)
			{
				GameObject sceneObject = (GameObject)objects[i];
				sceneObject.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
			}
			// A maxConnections of 1 is lowered to 0 and the game is not registered; any other
			// value registers with the master server using the saved game name or a default.
			if (Network.maxConnections == 1)
			{
				Network.maxConnections = 0;
			}
			else
			{
				if (DebugConsole.debugMode)
				{
					DebugConsole.LogMessage("Registering game for " + gameName + ", " + PlayerPrefs.GetString("gameName", "Herp Derp") + " game on " + Application.loadedLevelName + ": " + Network.maxConnections + " players");
				}
				MasterServer.RegisterHost(gameName, PlayerPrefs.GetString("gameName", "Herp Derp") + " game on " + Application.loadedLevelName);
			}
		}
		else if (Network.isClient)
		{
			// Clients never run SetupTeams, so the team table is built here for TeamName and other
			// lookups.
			ClientSetupTeams();
			if (DebugConsole.debugMode)
			{
				DebugConsole.LogMessage("sending server our name");
			}
			networkView.RPC("TellOurName", RPCMode.Server, playerName, VERSION);
			chatScript.ShowChatWindow();
			UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			for (int i = 0; i < objects.Length; i++)
			{
				GameObject sceneObject = (GameObject)objects[i];
				sceneObject.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			// Neither server nor client means no connection exists, so the player is sent back to
			// the menu.
			Screen.lockCursor = false;
			Application.LoadLevel("Main_Menu");
		}
	}

	public virtual void SortPlayerList()
	{
		// Insertion sort by ascending playerTeam; lists with fewer than two entries are already
		// ordered.
		if (playerList.Count >= 2)
		{
			for (int i = 1; i < playerList.Count; i++)
			{
				FPSPlayerNode fPSPlayerNode = (FPSPlayerNode)playerList[i];
				int j = i;
				// Moves an entry only when its team is strictly greater, so players on the same
				// team keep their join order. Example: teams [2,1,2,1] become [1,1,2,2], with the
				// first team-1 player still ahead of the second.
				while (j > 0 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.GetProperty(playerList[j - 1], "playerTeam"), fPSPlayerNode.playerTeam)))
				{
					playerList[j] = playerList[j - 1];
					j--;
				}
				playerList[j] = fPSPlayerNode;
			}
		}
	}

	public virtual void CheckDedicated()
	{
		// Path is relative to the working directory; the file's contents are never read.
		if (System.IO.File.Exists("dedicated.txt"))
		{
			isDedicated = true;
		}
	}

	public virtual void SetPlayerID()
	{
		DebugConsole.Message("Sending playerid to server list");
		playerId = PlayerPrefs.GetFloat("playerId");
		if (!Network.isServer)
		{
			networkView.RPC("TellOurId", RPCMode.Server, playerId);
		}
		else
		{
			// The server sends to All so TellOurId also runs locally, where it handles the host's
			// own id.
			networkView.RPC("TellOurId", RPCMode.All, playerId);
		}
	}

	public virtual void TellPlayerTeam(int newTeam, NetworkPlayer toplayer)
	{
		// Goes through thisScript, not this, so it acts on the current scene's instance.
		thisScript.RecieveTeamServer(newTeam, toplayer);
	}

	public static void VoteForMap(int newMap)
	{
		thisScript.MapVote(newMap);
	}

	public virtual void MapVote(int newMap)
	{
		if (Network.isServer)
		{
			// Buffered RPCs in group 0 are dropped before the load so new joiners aren't replayed
			// calls from the old level.
			Network.RemoveRPCsInGroup(0);
			NetworkLoadLevel.LoadLevel(newMap);
		}
		else
		{
			// Clients only add a vote; the level changes when the server calls DecideMap.
			networkView.RPC("RecMpVt", RPCMode.Server, newMap);
		}
	}

	[RPC]
	public virtual void RecMpVt(int newMap)
	{
		// NormalizeArrayIndex turns a negative index into one counted from the array's end; any
		// other index out of range throws.
		int index = RuntimeServices.NormalizeArrayIndex(mapVoteList, newMap);
		mapVoteList[index] = mapVoteList[index] + 1;
	}

	public static void DecideMap()
	{
		// Starts at the current level, so with no votes cast the same level reloads.
		int loadedLevel = Application.loadedLevel;
		int mostVotes = 0;
		for (int i = 0; i < Extensions.get_length(mapVoteList); i++)
		{
			// Strictly greater means ties go to the lower level index. Example: votes [0,3,3] load
			// level 1.
			if (mapVoteList[i] > mostVotes)
			{
				mostVotes = mapVoteList[i];
				loadedLevel = i;
			}
		}
		Network.RemoveRPCsInGroup(0);
		NetworkLoadLevel.LoadLevel(loadedLevel);
	}

	public static void SwitchToTeam(int newTeam)
	{
		thisScript.TellServerTeam(newTeam);
	}

	public virtual void TellServerTeam(int newTeam)
	{
		if (Network.isClient)
		{
			networkView.RPC("RecieveTeamServer", RPCMode.Server, newTeam, Network.player);
		}
		else
		{
			RecieveTeamServer(newTeam, Network.player);
		}
	}

	[RPC]
	public virtual void RecieveTeam(int newTeam)
	{
		PlayerInfos.ChangeTeam(newTeam);
	}

	[RPC]
	public virtual void RecieveTeamServer(int newTeam, NetworkPlayer info)
	{
		// Runs on the server or on the host for itself: moves a player between team counts and
		// tells that player its new team.
		bool found = false;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(playerList);
		while (enumerator.MoveNext())
		{
			FPSPlayerNode fPSPlayerNode = (FPSPlayerNode)enumerator.Current;
			if (info == fPSPlayerNode.networkPlayer)
			{
				// playerTeam 0 means no team yet, so nothing is decremented. Example: moving from
				// team 1 to 2 gives teams[0] one player fewer and teams[1] one more.
				if (fPSPlayerNode.playerTeam > 0)
				{
					teams[RuntimeServices.NormalizeArrayIndex(teams, fPSPlayerNode.playerTeam - 1)].totalPlayers--;
				}
				teams[RuntimeServices.NormalizeArrayIndex(teams, newTeam - 1)].totalPlayers++;
				fPSPlayerNode.playerTeam = newTeam;
				UnityRuntimeServices.Update(enumerator, fPSPlayerNode);
				found = true;
				break;
			}
		}
		if (found)
		{
			SortPlayerList();
		}
		if (!found)
		{
			DebugConsole.LogError("Could not find player " + info + " to add them to team " + newTeam + " in the gamesetup playerlist!");
		}
		scoreboard.SendScoreText();
		// The host applies its own team directly; any other player is told by RPC.
		if (info == Network.player)
		{
			RecieveTeam(newTeam);
		}
		else
		{
			networkView.RPC("RecieveTeam", info, newTeam);
		}
	}

	public virtual void OnPlayerDisconnected(NetworkPlayer player)
	{
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
		// The loop breaks right after Remove, because MoveNext on the list's enumerator would fail
		// once the list has changed.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(playerList);
		while (enumerator.MoveNext())
		{
			FPSPlayerNode fPSPlayerNode = (FPSPlayerNode)enumerator.Current;
			if (fPSPlayerNode.networkPlayer == player)
			{
				chatScript.addGameChatMessage(fPSPlayerNode.playerName + " disconnected from: " + player.ipAddress + ":" + player.port);
				UnityRuntimeServices.Update(enumerator, fPSPlayerNode);
				if (fPSPlayerNode.playerTeam > 0)
				{
					FPSTeamNode team = teams[RuntimeServices.NormalizeArrayIndex(teams, fPSPlayerNode.playerTeam - 1)];
					team.totalPlayers = team.totalPlayers - 1;
				}
				UnityRuntimeServices.Update(enumerator, fPSPlayerNode);
				playerList.Remove(fPSPlayerNode);
				UnityRuntimeServices.Update(enumerator, fPSPlayerNode);
				break;
			}
		}
		scoreboard.SendScoreText();
	}

	public virtual void OnPlayerConnected(NetworkPlayer player)
	{
		chatScript.addGameChatMessage("Player connected from: " + player.ipAddress + ":" + player.port);
		// Sends the current time scale to the new player so it matches any slow motion already
		// running.
		networkView.RPC("NetSlTi", player, Time.timeScale);
	}

	[RPC]
	public virtual void TellOurName(string name, float vers, NetworkMessageInfo info)
	{
		if (Network.isServer)
		{
			// Exact float comparison; a mismatch sends a notice and closes the connection after a
			// delay, and no node is added.
			if (vers != VERSION)
			{
				StartCoroutine_Auto(DisconnectPlayer(info.sender));
				return;
			}
			if (DebugConsole.debugMode)
			{
				DebugConsole.LogMessage("Adding info for new player " + name);
			}
			else
			{
				DebugConsole.Message("Adding info for new player " + name);
			}
			NetworkPlayer networkPlayer = info.sender;
			// A sender whose string form is "-1" is treated as the host's own call and credited to
			// Network.player.
			if (networkPlayer + string.Empty == "-1")
			{
				networkPlayer = Network.player;
			}
			// Strips the characters : ; ^ < > from the name. Example: "a:b<c>" becomes "abc".
			name = name.Replace(":", string.Empty);
			name = name.Replace(";", string.Empty);
			name = name.Replace("^", string.Empty);
			name = name.Replace("<", string.Empty);
			name = name.Replace(">", string.Empty);
			FPSPlayerNode fPSPlayerNode = new FPSPlayerNode();
			fPSPlayerNode.playerName = name;
			fPSPlayerNode.networkPlayer = networkPlayer;
			// TellOurId looks players up by this node, so a player's name has to reach the server
			// before its id does.
			playerList.Add(fPSPlayerNode);
			if (Network.isServer)
			{
				chatScript.addGameChatMessage(name + " joined the game");
			}
		}
	}

	public virtual IEnumerator DisconnectPlayer(NetworkPlayer dPlayer)
	{
		networkView.RPC("DcNotice", dPlayer, "You don't have the same version of the game as the server.");
		// The two-second wait gives the notice a chance to arrive before the connection is closed
		// with notification.
		yield return new WaitForSeconds(2f);
		Network.CloseConnection(dPlayer, true);
		yield return null;
	}

	[RPC]
	public virtual void DcNotice(string msg)
	{
		GameModeManager.DisplayGameMessage(msg, 2f);
	}

	[RPC]
	public virtual void TellOurId(float playerid, NetworkMessageInfo info)
	{
		if (Network.isServer)
		{
			if (DebugConsole.debugMode)
			{
				DebugConsole.LogMessage("Attempting to add " + playerid + " to the playerlist");
			}
			// Team assignment happens here, after the id arrives, not when the name is received.
			NetworkPlayer networkPlayer = info.sender;
			bool found = false;
			if (networkPlayer + string.Empty == "-1")
			{
				networkPlayer = Network.player;
			}
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(playerList);
			while (enumerator.MoveNext())
			{
				FPSPlayerNode fPSPlayerNode = (FPSPlayerNode)enumerator.Current;
				if (networkPlayer == fPSPlayerNode.networkPlayer)
				{
					fPSPlayerNode.playerId = playerid;
					UnityRuntimeServices.Update(enumerator, fPSPlayerNode);
					found = true;
					break;
				}
			}
			if (!found)
			{
				DebugConsole.LogError("Could not find player " + networkPlayer + " to add " + networkPlayer + " in the gamesetup playerlist!");
			}
			TellPlayerTeam(ChooseTeam(), networkPlayer);
			scoreboard.SendScoreText();
		}
	}

	public virtual int ChooseTeam()
	{
		// Teams are created on first use; a null or short table is replaced by the fixed two-team
		// setup.
		if (teams == null || Extensions.get_length(teams) < 2)
		{
			SetupTeams();
		}
		int smallest = 0;
		for (int i = 1; i < Extensions.get_length(teams); i++)
		{
			int players = teams[RuntimeServices.NormalizeArrayIndex(teams, i)].totalPlayers;
			// Strictly lower means ties go to the earlier team. Example: totals [3,2] return
			// teamId 2 and [2,2] return teamId 1.
			if (players < teams[RuntimeServices.NormalizeArrayIndex(teams, smallest)].totalPlayers)
			{
				smallest = i;
			}
		}
		return teams[RuntimeServices.NormalizeArrayIndex(teams, smallest)].teamId;
	}

	public virtual void SetupTeams()
	{
		teams = new FPSTeamNode[2];
		teams[0] = new FPSTeamNode();
		teams[1] = new FPSTeamNode();
		teams[0].teamId = 1;
		teams[0].teamName = "Gekko State";
		teams[1].teamId = 2;
		teams[1].teamName = "UFF";
	}

	public virtual void ClientSetupTeams()
	{
		teams = new FPSTeamNode[2];
		teams[0] = new FPSTeamNode();
		teams[1] = new FPSTeamNode();
		teams[0].teamId = 1;
		teams[0].teamName = "Gekko State";
		teams[1].teamId = 2;
		teams[1].teamName = "UFF";
	}

	public static string TeamName(int teamId)
	{
		// teamId is 1-based; NormalizeArrayIndex turns teamId 0 into index -1, which reads the
		// last team.
		return teams[RuntimeServices.NormalizeArrayIndex(teams, teamId - 1)].teamName;
	}

	public static void ResetTeamScores()
	{
		// Only team scores are zeroed; player counts are left as they are.
		foreach (FPSTeamNode team in teams)
		{
			team.score = 0;
		}
	}

	//Network Messages
	public virtual void OnNetworkLoadedLevel()
	{
		if (!isDedicated)
		{
			GameObject[] spawns = GameObject.FindGameObjectsWithTag("Lobbyspawn");
			DebugConsole.Message("spawns: " + Extensions.get_length(spawns));
			// Random.Range with integers excludes the upper bound, so this picks an index from 0
			// to spawns.Length - 1.
			Transform spawn = spawns[RuntimeServices.NormalizeArrayIndex(spawns, UnityEngine.Random.Range(0, Extensions.get_length(spawns)))].transform;
			Network.Instantiate(playerPref, spawn.position, spawn.rotation, NetX.playerGroup);
		}
	}

	public static void SendSwell(bool state)
	{
		// All includes the caller, so the sender sets its own flag too.
		thisScript.networkView.RPC("ActivateSwell", RPCMode.All, state);
	}

	[RPC]
	public virtual void ActivateSwell(bool state)
	{
		isSwelling = state;
		// The flag is set either way, but the sound plays only when swelling starts.
		if (state)
		{
			ambienceScript.PlaySeventh();
		}
	}

	public virtual void OnDisconnectedFromServer()
	{
		Screen.lockCursor = false;
		Application.LoadLevel("Main_Menu");
	}

	public static void ChangeCam(Transform newCam)
	{
		if (currentPlayerCam)
		{
			// The previous camera is untagged so only one object carries the MainCamera tag.
			currentPlayerCam.gameObject.tag = "Untagged";
		}
		currentPlayerCam = newCam;
		currentPlayerCam.gameObject.tag = "MainCamera";
		currentPlayerCamera = (Camera)newCam.GetComponent(typeof(Camera));
	}

	public static void AddMissile(Transform newmis)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(missileTransforms);
		// Linear scan for duplicates using runtime equality; an existing entry makes the call do
		// nothing.
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (RuntimeServices.EqualityOperator(current, newmis))
			{
				return;
			}
		}
		missileTransforms.Push(newmis);
	}

	private IEnumerator InternalRemoveMissile(Transform oldmis, float waitTime)
	{
		// With zero or negative waitTime there is no wait, and the removal happens as soon as the
		// coroutine starts.
		if (waitTime > 0f)
		{
			yield return new WaitForSeconds(waitTime);
		}
		int i = 0;
		while (i < missileTransforms.length)
		{
			// Removes only the first matching entry, then ends the coroutine.
			if (RuntimeServices.EqualityOperator(missileTransforms[i], oldmis))
			{
				missileTransforms.RemoveAt(i);
				yield break;
			}
			i++;
		}
		DebugConsole.LogMessage("couldn't find the missile in the list. probably already removed it");
		yield return null;
	}

	public static void RemoveMissile(Transform oldmis, float waitTime)
	{
		// Runs on thisScript, so the delayed removal belongs to the current scene's instance.
		thisScript.StartCoroutine_Auto(thisScript.InternalRemoveMissile(oldmis, waitTime));
	}

	public static Transform[] MissileTransforms()
	{
		return (Transform[])missileTransforms.ToBuiltin(typeof(Transform));
	}

	public static void AddLFO(Transform newLFO)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(lfoTransforms);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (RuntimeServices.EqualityOperator(current, newLFO))
			{
				return;
			}
		}
		lfoTransforms.Push(newLFO);
		// New LFOs also become targetable; an LFO already in the list is not re-added there.
		AddTargetable(newLFO);
	}

	public static void RemoveLFO(Transform oldLFO)
	{
		for (int i = 0; i < lfoTransforms.length; i++)
		{
			if (RuntimeServices.EqualityOperator(lfoTransforms[i], oldLFO))
			{
				lfoTransforms.RemoveAt(i);
				// The targetable entry is removed only if the LFO was found in lfoTransforms.
				RemoveTargetable(oldLFO);
				return;
			}
		}
		DebugConsole.LogWarning("Couldn't find the lfo in the list, probably already removed it");
	}

	public static Transform[] LFOTransforms()
	{
		return (Transform[])lfoTransforms.ToBuiltin(typeof(Transform));
	}

	public static void AddCor(Transform newLFO)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(corTransforms);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (RuntimeServices.EqualityOperator(current, newLFO))
			{
				return;
			}
		}
		corTransforms.Push(newLFO);
		// Same rule as AddLFO: a new cor entry is mirrored into targetableTransforms.
		AddTargetable(newLFO);
	}

	public static void RemoveCor(Transform oldLFO)
	{
		for (int i = 0; i < corTransforms.length; i++)
		{
			if (RuntimeServices.EqualityOperator(corTransforms[i], oldLFO))
			{
				corTransforms.RemoveAt(i);
				RemoveTargetable(oldLFO);
				return;
			}
		}
		DebugConsole.LogWarning("Couldn't find the coralian in the list, probably already removed it");
	}

	public static Transform[] CorTransforms()
	{
		return (Transform[])corTransforms.ToBuiltin(typeof(Transform));
	}

	public static void AddTargetable(Transform newTarg)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(targetableTransforms);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (RuntimeServices.EqualityOperator(current, newTarg))
			{
				return;
			}
		}
		targetableTransforms.Push(newTarg);
	}

	public static void RemoveTargetable(Transform oldTarg)
	{
		for (int i = 0; i < targetableTransforms.length; i++)
		{
			if (RuntimeServices.EqualityOperator(targetableTransforms[i], oldTarg))
			{
				targetableTransforms.RemoveAt(i);
				return;
			}
		}
		DebugConsole.LogWarning("Couldn't find the target in the list, probably already removed it");
	}

	public static Transform[] TargetableTransforms()
	{
		return (Transform[])targetableTransforms.ToBuiltin(typeof(Transform));
	}

	public static void NetSpawnID(string toSpawn, Vector3 pos, Quaternion rot, NetworkViewID id)
	{
		thisScript.NetSpwnId(toSpawn, pos, rot, id);
	}

	public virtual void NetSpwnId(string toSpawn, Vector3 pos, Quaternion rot, NetworkViewID id)
	{
		// Sent to Others only, so the caller is expected to have its own copy already.
		networkView.RPC("NtSpwnId", RPCMode.Others, toSpawn, pos, rot, id);
	}

	[RPC]
	public virtual void NtSpwnId(string toSpawn, Vector3 pos, Quaternion rot, NetworkViewID id)
	{
		// toSpawn is a path under a Resources folder; the remote copy is given the caller's
		// NetworkViewID so both refer to the same networked object.
		GameObject spawned = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(toSpawn), pos, rot);
		if (spawned.networkView)
		{
			spawned.networkView.viewID = id;
		}
	}

	public static void NetSpawnObject(string toSpawn, Vector3 pos, Quaternion rot)
	{
		thisScript.NetSpawnLocal(toSpawn, pos, rot);
	}

	public virtual void NetSpawnLocal(string toSpawn, Vector3 pos, Quaternion rot)
	{
		// Same pattern as NetSpwnId but with no view id, so remote copies are plain local objects.
		networkView.RPC("NetSpawn", RPCMode.Others, toSpawn, pos, rot);
	}

	[RPC]
	public virtual void NetSpawn(string toSpawn, Vector3 pos, Quaternion rot)
	{
		UnityEngine.Object.Instantiate(Resources.Load(toSpawn), pos, rot);
	}

	//RPC Functions
	public static void ResetScores()
	{
		// Runs only on the calling peer; the scoreboard's SendScoreText then pushes the zeroed
		// kills, deaths and stupidity out.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(thisScript.playerList);
		while (enumerator.MoveNext())
		{
			FPSPlayerNode fPSPlayerNode = (FPSPlayerNode)enumerator.Current;
			fPSPlayerNode.kills = 0;
			UnityRuntimeServices.Update(enumerator, fPSPlayerNode);
			fPSPlayerNode.deaths = 0;
			UnityRuntimeServices.Update(enumerator, fPSPlayerNode);
			fPSPlayerNode.stupidity = 0;
			UnityRuntimeServices.Update(enumerator, fPSPlayerNode);
		}
		ResetTeamScores();
		thisScript.scoreboard.SendScoreText();
	}

	public static void ResetSpecialCharges()
	{
		// All includes the caller, so its own special charge is reset too.
		thisScript.networkView.RPC("ResetSpecialCharge", RPCMode.All);
	}

	[RPC]
	public virtual void ResetSpecialCharge()
	{
		PlayerInfos.specialCharge = 0;
	}

	public static void SetTime(float newSpeed)
	{
		thisScript.networkView.RPC("NetSlTi", RPCMode.All, newSpeed);
	}

	[RPC]
	public virtual void NetSlTi(float newSpeed)
	{
		// The check runs before clamping, so any request below 1 on the server starts its own
		// five-second timer that later restores normal speed for everyone.
		if (Network.isServer && newSpeed < 1f)
		{
			StartCoroutine_Auto(StopSlow());
		}
		// Limits speed to between 0.2 and 1. Example: 0.05 becomes 0.2 and 3 becomes 1.
		newSpeed = Mathf.Clamp(newSpeed, 0.2f, 1f);
		Time.timeScale = newSpeed;
	}

	public virtual IEnumerator StopSlow()
	{
		yield return new WaitForSeconds(5f);
		// Broadcasts 1, which NetSlTi applies without starting another timer.
		networkView.RPC("NetSlTi", RPCMode.All, 1f);
		yield return null;
	}

	public virtual void Main()
	{
	}
}
