/*
 * Per-team record of id, name, player count and score, all starting at zero or empty.
 */
using System;

[Serializable]
public class FPSTeamNode
{
	public int teamId;
	public string teamName;
	public int totalPlayers;
	public int score;

	public FPSTeamNode()
	{
		teamId = 0;
		teamName = string.Empty;
		totalPlayers = 0;
		score = 0;
	}
}
