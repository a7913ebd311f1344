/*
 * Base for game modes. OnLevelWasLoaded records whether this machine is the network server and
 * calls the server or client load hook, and OnEnable calls GameModeEnabled. Subclasses override
 * these hooks along with ScoreChange and WinGame.
 */
using UnityEngine;

[System.Serializable]
public class GameMode : MonoBehaviour {

	public string gameModeName;
	//Determine whether things should set up on team basis or not
	public bool usesTeams;
	
	//Whether to do damange between player stuff
	public bool teamDamage=false;
	public bool allowRespawn = true;
	[HideInInspector]
	public string customScoreText = string.Empty;
	[HideInInspector]
	public int highestScore;
	
	public int scoreLimit;
	
	public GameModeManager manager;
	
	/// <summary>
	/// Set only in OnLevelWasLoaded, so GameModeEnabled sees the value from the most recent level
	/// load.
	/// </summary>
	protected bool isServer = false;
	
	public void OnLevelWasLoaded() {
		if(Network.isServer){
			isServer = true;
			ServerLevelLoad();
		}else{
			isServer = false;
			ClientLevelLoad();
		}
	}
	
	public void OnEnable() {
		GameModeEnabled();
	}
	
	public virtual void GameModeEnabled () {
	}

	public virtual void ServerLevelLoad () {
	}
	
	public virtual void ClientLevelLoad () {
	}
	
	public virtual void ScoreChange(int deathTeam, int killTeam) {
	}
	
	public virtual void WinGame (int teamId)
	{
	}
	public virtual void Main() {}
}
