/*
 * Runs a timed survival round. When the mode is enabled, the server resets scores and charges,
 * records a start time, shares it with the other machines and stops new connections. Each frame,
 * every machine works out elapsed and remaining time from that start. Only the server spawns
 * through antibodyGod on a random timer and decides how the round ends: a win once elapsed seconds
 * reach scoreLimit, or a loss once every listed player has died. Both endings disable the mode and
 * restore the saved connection limit.
 */
using UnityEngine;

[System.Serializable]
public class CoralianWaves : GameMode {

	private int oldMaxConnections;
	public AntiBodyGod antibodyGod;
	
	private float modTime;
	private float spawnTime;
	public float maxSpawnTime = 20f;
	public float minSpawnTime = 10f;
	
	public override void GameModeEnabled() {
		if(isServer){
			GameSetup.ResetScores();
			
			GameSetup.ResetSpecialCharges();
			modTime = NetX.time;
			networkView.RPC("SetModTime", RPCMode.Others, modTime);
			oldMaxConnections = Network.maxConnections;
			// A limit of 0 keeps new players from joining mid-round; WinGame or ScoreChange puts
			// oldMaxConnections back.
			Network.maxConnections = 0;
				manager.StartCoroutine(manager.DisplayMessage("Good luck soldier. No one else can come to back you up for now", 5f));
			spawnTime = Time.time + Random.Range(minSpawnTime, maxSpawnTime);
		}
		else{
			manager.StartCoroutine(manager.DisplayMessage("Good luck soldier. No one else can come to back you up for now", 5f));
		}
	}
	
	[RPC]
	public void SendModTime(NetworkMessageInfo info){
		if(enabled)
			networkView.RPC("SetModTime",info.sender,modTime);
	}
	
	[RPC]
	public void SetModTime(float newTime){
		modTime = newTime;
	}
	
	public override void ClientLevelLoad() {
		networkView.RPC("SendModTime", RPCMode.Server);
	}
	
	public void Update(){
		// With scoreLimit 300 and 120 s since modTime, highestScore is 120 and the text shows 180
		// remaining.
		highestScore = (int)(NetX.time - modTime);
		int timeLeft = (int)(modTime+scoreLimit-NetX.time);
		customScoreText = "Time remaining: " + timeLeft;
		
		if(!isServer)
			return;
			
		if(highestScore >= scoreLimit)
			WinGame(0);

			if(Time.time-spawnTime > 0)
				SpawnBody();		
	}
	
	public void SpawnBody(){
		// The delay shrinks as players are added: with the 10–20 s defaults and two players, the
		// next spawn comes 5–10 s later.
		spawnTime = Time.time + Random.Range(minSpawnTime/GameSetup.thisScript.playerList.Count, maxSpawnTime/GameSetup.thisScript.playerList.Count);
		antibodyGod.SpawnRandom();
	}
	
	public override void ScoreChange(int deathTeam,int killTeam) {
		
		int deadCount = 0;
		foreach(FPSPlayerNode pNode in GameSetup.thisScript.playerList){
			if(pNode.deaths > 0)
				deadCount++;
		}
		
		if(enabled && deadCount == GameSetup.thisScript.playerList.Count){
			enabled = false;
			Network.maxConnections = oldMaxConnections;
			manager.StartCoroutine(manager.GameFinished(10f,"Oh dear. Everyone seems to have died..."));
		}
	}

	public override void WinGame (int teamId)
	{
		enabled = false;
		Network.maxConnections = oldMaxConnections;
		manager.StartCoroutine(manager.GameFinished(10f,"You survived! Good work soldier!"));
		antibodyGod.DestroyAllBodies();
	}
	public override void Main() {}
}
