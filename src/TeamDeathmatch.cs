using UnityEngine;

[System.Serializable]
public class TeamDeathmatch : GameMode {
	
	// Use this for initialization
	public override void GameModeEnabled () {
		
		if(isServer) {
			GameSetup.ResetScores();
			GameSetup.ResetSpecialCharges();
			ambience.PlayMusic();
		}
		
	}
	
	/// <summary>
	/// A team kill matches both ids and is skipped, so it gives no point. Every kill by another
	/// team gives the killer's team one point; the kill that reaches the limit wins, once. With a
	/// limit of 0 no kill wins.
	/// </summary>
	public override void ScoreChange (int deathTeam, int killTeam) {
		bool killedSameTeam;
		foreach(FPSTeamNode team in GameSetup.teams) {
			killedSameTeam = false;
			
			if(team.teamId == deathTeam)
				killedSameTeam = true;
			if(team.teamId == killTeam) {
				if(killedSameTeam) { // stop friendly fire scoring death and kill
					continue;
				}
				team.score ++;
				if(team.score == scoreLimit)
					WinGame(team.teamId);
			}
		}
	}
	
	public override void WinGame (int teamId) {
		manager.StartCoroutine (manager.GameFinished (10.0f, "Team "+GameSetup.TeamName(teamId)+" has achieved victory!"));
	}
	
	public override void Main () {
	
	}
}
