/*
 * Serializable per-player tally of kills, deaths and suicides, with name and team.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class ScoreNode{
	public int kills = 0;
	public int deaths = 0;
	public int suicide = 0;

	public string pName;

	public int team = 0;
}
