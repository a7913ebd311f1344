using UnityEngine;

[System.Serializable]
public class KillZoneOR : KillZone
{
	//checks two segment kill zones, for when you don't want to use an or statement in the main management script.
	public KillZone zone1;
	public KillZone zone2;
	
	// called periodically from the killzonegod. returns whether the player should be killed
	public override bool CheckArea()
	{
		// both are always evaluated, no short-circuit, so each runs its query every poll
		bool result1 = zone1.CheckArea();
		bool result2 = zone2.CheckArea();
		if(result1 || result2) return true;
		else return false;
	}
	
}
