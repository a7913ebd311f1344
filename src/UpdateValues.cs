/*
 * Syncs position over the network: the owner sends its position to the other peers at most every
 * 0.2 seconds, and non-owners ease toward the last received value.
 */
using UnityEngine;


[System.Serializable]
public class UpdateValues : MonoBehaviour {

	private float updateTimer;
	private Vector3 networkLoc;
	
	void Update()
	{
		if(networkView.isMine) SendUpdates();
		else transform.position = Vector3.Lerp(transform.position, networkLoc, 0.1f);
	}
	
	public void SendUpdates()
	{
		if(Time.time - updateTimer < 0.2f) return; //don't send too often

		networkView.RPC("UpdateLocation", RPCMode.Others, transform.position);
		updateTimer = Time.time;
	}
	
	/// <summary>
	/// Runs on receiving peers; it only stores the target for Update to ease toward.
	/// </summary>
	[RPC]
	public void UpdateLocation(Vector3 statePos)
	{
		networkLoc = statePos;
	}
}
