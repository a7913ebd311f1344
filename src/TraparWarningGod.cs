/*
 * Once a second, after a random start delay, sets the player level flag true only if every listed
 * zone passes.
 */
using UnityEngine;


[System.Serializable]
public class TraparWarningGod : MonoBehaviour {
	
	public TraparZone[] traparZones;
	
	void Awake()
	{
		InvokeRepeating("CheckAreas" , Random.Range(0.25f , 1.0f) , 1.0f);	
	}
	
	public void CheckAreas()
	{
		foreach(TraparZone zone in traparZones)
			if(!zone.CheckArea())
			{
				PlayerInfos.SetLevel(false);
				return;
			}
		PlayerInfos.SetLevel(true);
	}
}
