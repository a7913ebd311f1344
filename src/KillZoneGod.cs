using UnityEngine;

[System.Serializable]
public class KillZoneGod : MonoBehaviour
{
	//this is the main brain of the killzone system, and should be considered the main editable component
	public KillZone[] killZones;
	
	public void Awake()
	{
		// random first delay staggers start-up, then polls every second
		InvokeRepeating("CheckAreas",Random.Range(0.25f, 1.0f),1.0f);
	}
	
	//okay how this works is the player is only considered out of bounds when all of the checks return true. use KillZoneOR to combine zones where any one of them should be enough.
	public void CheckAreas()
	{
		foreach(KillZone kz in killZones)
		{
			if(!kz.CheckArea())
			{
				PlayerInfos.OutOfBounds(false);
				return;
			}
		}
		// only reached when every zone said true; an empty list lands here too
		PlayerInfos.OutOfBounds(true);
	}
}
