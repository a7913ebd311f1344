/*
 * Per-player record of identity, team and match tallies. The id and team start at -2, dwt at 5000,
 * and the counters at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class FPSPlayerNode
{
	public string playerName;
	public NetworkPlayer networkPlayer;
	public float playerId;
	public int playerTeam;
	public int score;
	public int kills;
	public int deaths;
	public int stupidity;
	public int dwt;

	public FPSPlayerNode()
	{
		playerId = -2;
		playerTeam = -2;
		score = 0;
		kills = 0;
		deaths = 0;
		stupidity = 0;
		dwt = 5000;
	}
}
