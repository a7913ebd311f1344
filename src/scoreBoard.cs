/*
 * Keeps the kill tally on the server and mirrors it to every client as text. A kill is reported
 * through SendKill, which reaches AddServerKill on the server. That updates the player nodes,
 * grants special charge to the killer and victim, posts a chat line, notifies the game mode and
 * calls SendScoreText. SendScoreText and SendTeamScores turn the lists into strings, broadcast
 * them and apply them locally, so every machine parses the same text into the team columns that
 * OnGUI draws.
 */
using System;
using System.Text;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class scoreBoard : MonoBehaviour {

	public static scoreBoard singletonScript;
	public GUISkin skin;
	public static int scoreBoardHeight = 60;
	
	/// <summary>
	/// Replaced with freshly parsed ScoreNode entries on every ParseScoreText call.
	/// </summary>
	public static UnityScript.Lang.Array scores = new UnityScript.Lang.Array();
	public FPSChat chatScript;
	private bool displayingHighscore = false;
	private GUIText highscoreText;
	
	private string playerName = string.Empty;
	private string scoreText = "Loading scores";
	private string teamScoreText = "Loading Team Scores";
	/// <summary>
	/// Holds the player nodes of the last four credited kills, oldest first, and is used to detect
	/// a streak.
	/// </summary>
	private UnityScript.Lang.Array killerList = new UnityScript.Lang.Array();
	/// <summary>
	/// Time of the last kill with a found killer; a new kill within 3 s of it triggers LotsOfKills.
	/// </summary>
	private float lastkilltime = 0;
	public bool hidestats = false;
	public GameSetup gameSetupScript;
	public static NetworkView netView;
	private GUIStyle yelBack;
	private bool isBig = false;
	public string gekkoTeam = string.Empty;
	public string UFFTeam = string.Empty;	

	public void Awake() {
		yelBack = skin.GetStyle("yellowback");
		gameSetupScript = (GameSetup)GetComponent(typeof(GameSetup));
		chatScript = (FPSChat)GetComponent(typeof(FPSChat));
		singletonScript = this;
		netView = (NetworkView)GetComponent(typeof(NetworkView));
		highscoreText = (GUIText)GetComponent(typeof(GUIText));
		highscoreText.enabled = false;
		playerName = PlayerPrefs.GetString("playerName");
	}
	
	public void OnGUI() {
		GUI.depth = -45;
		GUI.skin = skin;
		// Tab down shows the board and Tab up hides it, so it stays up only while held; it starts
		// shown until the first release.
		if (Event.current.type == EventType.KeyDown) {
			if (Event.current.keyCode == KeyCode.Tab) {
				hidestats = false;
			}
		}
		else if (Event.current.type == EventType.KeyUp) {
			if (Event.current.keyCode == KeyCode.Tab) {
				hidestats = true;
			}
		}
		if (hidestats) {
			return;
		}
		
		try{
		
		GUILayout.BeginArea(new Rect(20, 20, (Screen.width - 40), (Screen.height / 2)));
		
		if(GameModeManager.currentGameMode) {
			
			if(GameModeManager.currentGameMode.usesTeams){
				GUILayout.Box("Scoreboard", yelBack);
				GUILayout.Box((GameModeManager.currentModeName + " to " + GameModeManager.scoreLimit) + "\n");
				GUILayout.BeginHorizontal();
				GUILayout.Box(gekkoTeam);
				GUILayout.Box(UFFTeam);
				GUILayout.EndHorizontal();
				GUILayout.Box("\n" + teamScoreText);
			}
			else{
				GUILayout.Box("Scoreboard", yelBack);
				GUILayout.Box((GameModeManager.currentModeName + " to " + GameModeManager.scoreLimit) + "\n");
				GUILayout.BeginHorizontal();
				GUILayout.Box(gekkoTeam);
				GUILayout.Box(UFFTeam);
				GUILayout.EndHorizontal();
				GUILayout.Box("\n" + GameModeManager.currentGameMode.customScoreText);
			}
		}
		else {
			GUILayout.Box("Scoreboard", yelBack);
			GUILayout.BeginHorizontal();
			GUILayout.Box(gekkoTeam);
			GUILayout.Box(UFFTeam);
			GUILayout.EndHorizontal();
			GUILayout.Box("\n" + teamScoreText);
		}
		
		GUILayout.EndArea();
		
		}
		catch(Exception){}
	}
	
	/// <summary>
	/// Clients forward the kill to the server by RPC; on the server it is handled directly, since
	/// only the server keeps the tally.
	/// </summary>
	public static void SendKill(float killerId,float killedId) {
		if (!Network.isServer) {
			netView.RPC("AddServerKill",RPCMode.Server,killerId, killedId);
		}
		else {
			singletonScript.AddServerKill(killerId,killedId);
		}
	}
	
	[RPC]
	public void AddServerKill(float killerId,float killedId) {

		if (Network.isServer) {
			
			// These placeholders and the -2 and 0 team defaults stay in use when an id matches no
			// player.
			string killerName = "Scoreboard Killer Error: " + killerId;
			string victimName = "Scoreboard Victim Error: " + killedId;
			int killerTeam = -2;
			int victimTeam = 0;
			bool foundKiller = false;
			if(Time.time - lastkilltime < 3f){
				gameSetupScript.ambienceScript.LotsOfKills();
			}
			// Negative killer ids stand for causes of death, used for the chat messages below, and
			// earn no credit.
			if (killerId >= 0 && killerId != -6) {
				foreach (FPSPlayerNode playerNode in gameSetupScript.playerList) {
					if (killerId == playerNode.playerId) {
						playerNode.kills = playerNode.kills + 1;
						playerNode.dwt = playerNode.dwt + 500;
						// A killed id of -4 is an antibody rather than a player, so the killer
						// gets 7 charge instead of 20.
						if (killedId == -4) {
							WeKilled(playerNode.networkPlayer, 7);
						}
						else {
							WeKilled(playerNode.networkPlayer, 20);
						}
						foundKiller = true;
						killerName = playerNode.playerName;
						killerTeam = playerNode.playerTeam;
						killerList.Push(playerNode);
						// Shift drops the oldest entry once a fifth is pushed, so only the last
						// four killers are kept.
						if (killerList.length > 4) {
							killerList.Shift();
						}
						lastkilltime = Time.time;
						break;
					}
				}
			}
			if (foundKiller == false) {
				if (DebugConsole.debugMode) {
					DebugConsole.LogWarning("Could not find killer id" + killerId + " in the gamesetup playerlist!");
				}
				else {
					DebugConsole.Message("Could not find killer id" + killerId + " in the gamesetup playerlist!");
				}
			}
			bool foundVictim = false;
			// An antibody victim is not looked up, so no death is counted and no victim error is
			// logged.
			if (killedId == -4) {
				victimName = "Antibody Coralian";
			}
			else {
				foreach (FPSPlayerNode playerNode in gameSetupScript.playerList) {
					if (killedId == playerNode.playerId) {
						WeDied(playerNode.networkPlayer, 5);
						playerNode.deaths = playerNode.deaths + 1;
						// Deaths from causes count as stupidity, which is shown as suicides; -6 is
						// excluded, so being voided by coralians adds no suicide.
						if (killerId < 0 && killerId != -6) {
							playerNode.stupidity = playerNode.stupidity + 1;
						}
						foundVictim = true;
						victimName = playerNode.playerName;
						victimTeam = playerNode.playerTeam;
						break;
					}
				}
				if (foundVictim == false) {
					DebugConsole.LogError("Could not find victim id " + killedId + " in the gamesetup playerlist!");
				}
			}
			if (killerId == -1) {
				chatScript.addGameChatMessage(victimName + " died");
			}
			else if (killerId == -2) {
				chatScript.addGameChatMessage(victimName + " suicided");
			}
			else if (killerId == -3) {
				chatScript.addGameChatMessage(victimName + " fatally collided with an object");
			}
			else if (killerId == -4) {
				chatScript.addGameChatMessage(victimName + " drowned");
			}
			else if (killerId == -5) {
				chatScript.addGameChatMessage(victimName + " was exploded");
			}
			else if (killerId == -6) {
				chatScript.addGameChatMessage(victimName + " was voided by coralians");
			}
			else {
				chatScript.addGameChatMessage(killerName + " destroyed " + victimName);
			}
			// A streak is four kills in a row by the same player node. The loop breaks at the
			// first entry that differs from the first one, and only reaching index 3 plays the
			// dramatic cue and clears the list, so the next streak needs four new kills.
			object current = null;
			if (killerList.length == 4) {
				for (var i = 0; i < killerList.length; i++) {
					if (i == 0) {
						current = killerList[i];
					}
					else {
						if (i > 0 && (killerList[i] != current)) {
							break;
						}
					}
					if (i == 3) {
						if(gameSetupScript.ambienceScript){
							gameSetupScript.ambienceScript.PlayDramatic();
						}
						killerList.Clear();
					}
				}
			}
			// The mode hears of every kill, which lets survival check whether all players have
			// died.
			GameSetup.gameModeManager.ScoreChange(victimTeam, killerTeam);
			SendScoreText();
		}
	}
	
	
	/// <summary>
	/// Each player becomes team:name;kills&lt;deaths&gt;stupidity^. For example, 1:P1;3&lt;2&gt;0^
	/// is team 1 with 3 kills, 2 deaths and no suicides. The text is also applied locally, since
	/// RPCMode.Others skips the sender.
	/// </summary>
	public void SendScoreText() {
		this.scoreText = string.Empty;
		foreach (FPSPlayerNode node in gameSetupScript.playerList) {
			this.scoreText = this.scoreText + node.playerTeam + ":" + node.playerName + ";" + node.kills + "<" + node.deaths + ">" + node.stupidity + "^";
		}
		networkView.RPC("RecieveScoreText",RPCMode.Others,scoreText);
		RecieveScoreText(scoreText);
		this.SendTeamScores();
	}
	
	/// <summary>
	/// Scores are joined in GameSetup.teams order with a trailing ^. Receivers read them back by
	/// index, so both sides need the same team order.
	/// </summary>
	public void SendTeamScores() {
		string teamscores = string.Empty;
		foreach (FPSTeamNode t in GameSetup.teams) {
			teamscores = teamscores + t.score + "^";
		}
		networkView.RPC("RecieveTeamScores",RPCMode.Others,teamscores);
		RecieveTeamScores(teamscores);
	}
	
	[RPC]
	public void RecieveTeamScores(string txt) {
		// For 3^5^ the split gives 3, 5 and an empty last entry; with two teams only the first two
		// are read, giving scores 3 and 5.
		string[] teamscorearray = txt.Split("^"[0]);
			GameSetup.ResetTeamScores();
			teamScoreText = string.Empty;
		for(var i = 0;i < GameSetup.teams.Length;i++){
			GameSetup.teams[i].score = UnityScript.Lang.UnityBuiltins.parseInt(teamscorearray[i]);
			teamScoreText = teamScoreText + "\t " + GameSetup.teams[i].teamName + "   " + GameSetup.teams[i].score + " \t";
		}
	}
	
	[RPC]
	public void RecieveScoreText(string scoretext) {
		
		scoreText = scoretext;
		this.ParseScoreText(scoreText);
	}
	
	public void ParseScoreText(string sText) {
		
		// The trailing ^ leaves an empty last entry, which has no colon and is skipped by the
		// check below.
		string[] scorearray = sText.Split("^"[0]);
		scores = new UnityScript.Lang.Array();
		for (var i = 0; i < scorearray.Length; i++) {
			ScoreNode score = new ScoreNode();
			var tempString = string.Empty;
			string[] scorelist = scorearray[i].Split(":"[0]);
			
			if (scorelist.Length > 1) {
				tempString = scorelist[1];
			}
			else {
				continue;
			}
			// The fields are taken off in order: team before the colon, name before the semicolon,
			// kills before <, deaths before >, and the rest is the suicide count.
			score.team = UnityBuiltins.parseInt(scorelist[0]);
			scorelist = tempString.Split(";"[0]);
			tempString = scorelist[1];
			score.pName = scorelist[0];
			scorelist = tempString.Split("<"[0]);
			tempString = scorelist[1];
			score.kills = UnityBuiltins.parseInt(scorelist[0]);
			scorelist = tempString.Split(">"[0]);
			tempString = scorelist[1];
			score.deaths = UnityBuiltins.parseInt(scorelist[0]);
			score.suicide = UnityBuiltins.parseInt(tempString);
			scores.Add(score);
		}
		this.gekkoTeam = "Gekko State\n";
		this.UFFTeam = "UFF\n";
		
		// Team 1 fills the Gekko State column; every other team number, including 0, goes to UFF.
		foreach (ScoreNode s in scores) {
			if (s.team == 1) {
				gekkoTeam += (s.pName + " \tKills: " + s.kills + " \tDeaths: " + s.deaths + " \tSuicides: " + s.suicide) + "\n";
			}
			else {
				UFFTeam += (s.pName + " \tKills: " + s.kills + " \tDeaths: " + s.deaths + " \tSuicides: " + s.suicide) + "\n";
			}
		}
	}
	
	public void SetPlayerInfo() {
		gameSetupScript.SetPlayerID();
	}
	
	/// <summary>
	/// The charge is applied directly when the target is this machine; otherwise it is sent by RPC
	/// to that player only.
	/// </summary>
	public static void WeKilled(NetworkPlayer to,int cAdd) {
		if (to == Network.player) {
			singletonScript.RecieveKill(cAdd);
		}
		else {
			singletonScript.networkView.RPC("RecieveKill",to,cAdd);
		}

	}
	
	public static void WeDied(NetworkPlayer to,int cAdd) {
		if (to == Network.player) {
			singletonScript.RecieveDeath(cAdd);
		}
		else {
			singletonScript.networkView.RPC("RecieveDeath",to,cAdd);
		}

	}
	
	/// <summary>
	/// Both a kill and a death add special charge on the machine that receives the call.
	/// </summary>
	[RPC]
	public void RecieveKill(int cAdd) {
		PlayerInfos.AddSpecialCharge(cAdd);
	}
	
	[RPC]
	public void RecieveDeath(int cAdd) {
		PlayerInfos.AddSpecialCharge(cAdd);
		
	}
	public void Main() {}
}
