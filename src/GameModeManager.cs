using UnityEngine;
using System.Collections;

[System.Serializable] // So I can fiddle with the points per mode
public class GameModeManager : MonoBehaviour {

	public GameMode[]				gameModes;
	private int[] votes;
	private ArrayList recievedVotes = new ArrayList();

	
	static public GameMode currentGameMode;
	static public string currentModeName;
	static public int scoreLimit;
	static public GameModeManager thisScript;
	static public bool teamDamage = true;
	static public bool haveVoted = false;
	static public bool chooseAfterTime = true;
	
	public string text = "Bugged Game Winning Text"; // set on RPC from gameModes for display
	public GUISkin skin; // and the skin
	private bool displayText = false; // bool to actually toggle on and off text display
	
	
	
	public void Awake () {
		votes = new int[gameModes.Length];
		thisScript = this;
		haveVoted = false;
		scoreLimit = 0;
		// A mode kept in the static field from before this load is applied again, for example
		// after a map change.
		if(currentGameMode)
			ChooseGameMode(currentGameMode.gameModeName);
		
		// Clients ask the host for the running mode; the host answers only if one is set.
		if(!Network.isServer)
			networkView.RPC ("GetCurrentMode", RPCMode.Server);
	}
	
	[RPC] // only called from server, initial connections
	public void GetCurrentMode (NetworkMessageInfo info) {
		
		if(currentGameMode) {
			
			networkView.RPC ("UpdateModeName", info.sender, currentModeName, scoreLimit);
			networkView.RPC("ResetClientVars", info.sender); // just so the client games can go?
		}
	}
	
	public void ChooseGameMode (string modeName) {
		// Called by server. Choose mode, make game types server-only, send new name, reset score, reset votes over
		
		bool done = false;
		
		// Every entry whose name matches is enabled in turn and the last one wins. An unknown name
		// changes nothing but is logged.
		foreach(GameMode mode in gameModes) {
			if(mode.gameModeName == modeName) {
				done = true;				

				if(currentGameMode)
					currentGameMode.enabled = false;
				mode.enabled = true;
				scoreLimit = mode.scoreLimit;
				
				currentGameMode = mode;
				currentModeName = modeName;
				teamDamage = mode.teamDamage;
				
				networkView.RPC("UpdateModeName", RPCMode.Others, currentModeName, scoreLimit);
				
				// Vote reset stuff -AFTER- all the mode stuff.
				votes = new int[gameModes.Length];
				recievedVotes = new ArrayList();
				
				ResetClientVars();
				networkView.RPC("ResetClientVars", RPCMode.Others); // just so the client games can go?
				FPSChat.StaticGameMessage ("Starting game for "+modeName);
			}
		}
		
		// Set even when no mode matched, so the next vote can start the timer again.
		chooseAfterTime = true;
		
		if(!done)
			DebugConsole.LogMessage ("Could not load game mode "+modeName);
	}
	
	[RPC]
	public void ResetClientVars () {
		haveVoted = false;
		PlayerInfos.hasSpawned = false;
	}
	
	[RPC]
	public void UpdateModeName (string newName, int newLimit) {
		currentModeName = newName;
		scoreLimit = newLimit;
		foreach(GameMode mode in gameModes) {
			if(mode.gameModeName == newName) {
						
				if(currentGameMode)
					currentGameMode.enabled = false;
				mode.enabled = true;
				currentGameMode = mode;
				teamDamage = mode.teamDamage;
				
			}
		}
	}
	
	// SERVERONLY: takes in points scored, sends up to the mode.
	public void ScoreChange (int deathTeam, int killTeam) {
		if(currentGameMode)
			currentGameMode.ScoreChange(deathTeam, killTeam);
	}
	
	// Gets the names of the types of games
	static public string[] ReturnModeNames () {
		string[] names = new string[thisScript.gameModes.Length];
		
		for(int i = 0; i < thisScript.gameModes.Length; i++) {
			names[i] = thisScript.gameModes[i].gameModeName;
		}
		return names;
	}
	
	static public void SubmitVote (string modeName) {
		
		if(Network.isClient)
			thisScript.networkView.RPC ("ClientVote", RPCMode.Server, modeName);
		else
			thisScript.ServerVote(modeName);

		haveVoted = true;
	}
	
	/// <summary>
	/// Only ever records Network.player, so every vote counted here shares one entry in
	/// recievedVotes. After the host has voted, further calls in the same round are dropped.
	/// </summary>
	public void ServerVote (string modeName) {
		// Count the vote
		foreach(NetworkPlayer p in recievedVotes) {
			if(p == Network.player)
					return;
		}
		recievedVotes.Add (Network.player); // have to prevent spam votes.
		
		for(int i = 0; i < gameModes.Length; i++) {
			if(gameModes[i].gameModeName == modeName) {
				votes[i] += 1;
			}
		}
		
		// The first vote of a round with no active mode starts the 60 second timer.
		// chooseAfterTime stays false until ChooseGameMode runs, so later votes never start a
		// second timer.
		if(!currentGameMode && chooseAfterTime) { // no game yet, and choosing is on:
			InstDisplayAllMessage("No current mode. Voting is now in progress for the new gamemode. You have 60 seconds to choose", 5.0f);
			Invoke ("VoteChooseGameMode", 60);
			chooseAfterTime = false;
		}
	}
	
	[RPC]
	public void ClientVote (string modeName, NetworkMessageInfo info) {
		
		foreach(NetworkPlayer p in recievedVotes) {
			if(p == info.sender)
				return;
		}
		recievedVotes.Add (info.sender);

		for(int i = 0; i < gameModes.Length; i++) {
			if(gameModes[i].gameModeName == modeName) {
				votes[i] += 1;
			}
		}
		
		if(!currentGameMode && chooseAfterTime) { // no game yet, and choosing is on:
			InstDisplayAllMessage("No current mode. Voting is now in progress for the new gamemode. You have 60 seconds to choose", 5.0f);
			Invoke ("VoteChooseGameMode", 60);
			chooseAfterTime = false;
		}
	}
	
	/// <summary>
	/// Ties and an all-zero tally fall to the lowest index, so with no votes the first mode in
	/// gameModes is chosen. Needs at least one entry in gameModes.
	/// </summary>
	public void VoteChooseGameMode () {
		int max = 0;
		for(int i = 0; i < votes.Length; i++) {
			if(votes[i] > votes[max])
				max = i;
		}
		ChooseGameMode(gameModes[max].gameModeName);
	}
	
	[ContextMenu ("Test Game Finish")]
	public void EditorTestGameWin () {
		StartCoroutine(GameFinished (10.0f, "Testing Finished Game"));	
	}
	
	/// <summary>
	/// Runs on every peer. Only the server waits, clears the mode and picks the next map, so
	/// clients keep the message and locked screen until the next mode arrives.
	/// </summary>
	[RPC]
	public IEnumerator GameFinished (float waitTime, string displayString) {
		// Display message on clients (and self if server!)
		PlayerInfos.LockScreenGood(true);
		text = displayString;
		displayText = true;
		
		if(Network.isServer) {
			networkView.RPC("GameFinished", RPCMode.Others, waitTime, displayString);
	
			yield return new WaitForSeconds(waitTime);
			
			currentGameMode = null;
			currentModeName = string.Empty;
			displayText = false;
			ambience.StopMusicStat();
			GameSetup.DecideMap();
		}
	}
	
	static public void DisplayAllMessage (string msg, float dispTime) {
		thisScript.InstDisplayAllMessage(msg, dispTime);
	}
	
	/// <summary>
	/// Others get it by RPC and the caller shows it directly, since RPCMode.Others leaves out the
	/// sender.
	/// </summary>
	public void InstDisplayAllMessage (string msg, float dispTime) {
		// called by a mode game to send to all and self
		networkView.RPC("NetRecieveMessage", RPCMode.Others, msg, dispTime);
		NetRecieveMessage(msg, dispTime);
	}
	
	[RPC]
	public void NetRecieveMessage (string msg, float dispTime) {
		StartCoroutine (DisplayMessage (msg, dispTime));
	}
	
	static public void DisplayGameMessage (string msg, float dispTime) { // Only displays local. for local flags.
		thisScript.StartCoroutine(thisScript.DisplayMessage (msg, dispTime));
	}
	
	/// <summary>
	/// Overlapping messages share one flag, so an earlier timer can hide a later message before its
	/// time is up.
	/// </summary>
	public IEnumerator DisplayMessage (string msg, float dispTime) {
		text = msg;
		displayText = true;
		
		yield return new WaitForSeconds (dispTime);
		
		displayText = false;
	}
	
	public void OnGUI () { // kind of lame, when this can be built into the custom GUI
		if(!displayText)
			return;

		GUI.depth = -49; // just not get in the way.
		GUI.skin = skin;
		// A 35 pixel strip at half screen height, 10 pixels in from each side.
		GUI.Box (new Rect(10,Screen.height/2,Screen.width-20,35), text);
	}
}
