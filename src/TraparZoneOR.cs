/*
 * Zone that passes when either of its two child zones passes.
 */
using UnityEngine;

[System.Serializable]
public class TraparZoneOR : TraparZone {

	public TraparZone zone1;
	public TraparZone zone2;
	
	public override bool CheckArea()
	{
		// Both children are evaluated before combining, so each CheckArea always runs.
		var result1 = zone1.CheckArea();
		var result2 = zone2.CheckArea();
		if(result1 || result2) return true;
		return false;
	}
}
