/*
 * Syncs a player object. The owner tags itself MyPlayer, enables its physics checker and, from
 * OnEnable, runs a 0.25 s loop sending position, rotation and velocity to others. Remote copies
 * turn off their camera and physics. Each FixedUpdate they ease toward the newest received state,
 * keeping a short history buffer. NetMeshVis hides or shows remote copies, and a disabled
 * component ignores updates, as NetworkRefboard uses while the player rides.
 */
using System.Collections;
using UnityEngine;

public class Networkplayer : MonoBehaviour
{
	public ArrayList playerStateArray = new ArrayList();

	public GameObject playerCam;
	public NetworkView netView;
	public Transform trans;
	public DontGoThroughThings physChecker;

	public void Awake ()
	{
		netView = networkView;
		trans = transform;
		
		if (netView.isMine)
		{
			gameObject.tag = "MyPlayer";
			physChecker.enabled = true;
		}
	}

	public void Start ()
	{
		// A placeholder state at the origin with timestamp 0 is seeded. Until a real update
		// arrives, remote copies ease toward the world origin.
		PlayerState artifPlayerState = new PlayerState();
		artifPlayerState.statePos = Vector3.zero;
		artifPlayerState.stateRot = Quaternion.identity;
		artifPlayerState.stateVeloc = Vector3.zero;
		artifPlayerState.timeStamp = 0;
		playerStateArray.Add(artifPlayerState);
		
		if (!netView.isMine)
		{
			playerCam.SetActiveRecursively(false);
			
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
		}
		else
		{
			gameObject.tag = "MyPlayer";
		}
	}

	public void CheckUpdate ()
	{
		if (rigidbody)
			SendUpdate();
		Invoke("CheckUpdate", 0.25f);
	}

	public void SendUpdate ()
	{
		networkView.RPC("RecieveUpdate", RPCMode.Others, trans.position, trans.rotation, rigidbody.velocity);
	}

	[RPC]
	public void RecieveUpdate (Vector3 statePos, Quaternion stateRot, Vector3 stateVeloc, NetworkMessageInfo info)
	{
		// Disabled copies, whether hidden or riding a board, drop incoming states.
		if (!enabled)
			return;
		
		PlayerState newState = new PlayerState();
		newState.statePos = statePos;
		newState.stateRot = stateRot;
		newState.stateVeloc = stateVeloc;
		newState.timeStamp = (float)info.timestamp;
		
		if (playerStateArray.Count < 1) playerStateArray.Add(newState);
		else
		{
			if (((PlayerState)playerStateArray[playerStateArray.Count - 1]).timeStamp > info.timestamp)
				return;
			
			playerStateArray.Add(newState);
		}
	}

	public void FixedUpdate ()
	{
		if (netView.isMine)
			return;
		else
		{
			int newest = 0;
			if (playerStateArray.Count > 0)
				newest = playerStateArray.Count - 1;
			else return;
			
			// Inside FixedUpdate, deltaTime is the fixed step. At 0.02 s the factor is 0.1,
			// closing 10% of the gap each step.
			trans.position = Vector3.Lerp(trans.position, ((PlayerState)playerStateArray[newest]).statePos, Time.deltaTime * 5);
			trans.rotation = Quaternion.Lerp(trans.rotation, ((PlayerState)playerStateArray[newest]).stateRot, Time.deltaTime * 5);
			
			//take care of this array
			if (playerStateArray.Count > 16)
				playerStateArray.RemoveAt(0); // if size of array > than 16, remove the first
		}
	}

	private float oldRad;

	[RPC]
	public void NetMeshVis (bool state) {
		// The owner only relays the call, and the remote copies apply it.
		if (netView.isMine)
			netView.RPC("NetMeshVis", RPCMode.Others, state);
		else
		{
			gameObject.GetComponent<PlayerMovement>().playerMesh.enabled = state;
			gameObject.GetComponent<PlayerName>().text.renderer.enabled = state;
			// A hidden copy becomes a trigger with a zero-radius capsule. The radius is kept in
			// oldRad and restored when the copy is shown again.
			GetComponent<Collider>().isTrigger = !state;
			
			if (state)
				GetComponent<CapsuleCollider>().radius = oldRad;
			else
			{
				oldRad = GetComponent<CapsuleCollider>().radius;
				GetComponent<CapsuleCollider>().radius = 0;
			}
			
			// Disabling also stops FixedUpdate interpolation and the handling in RecieveUpdate.
			enabled = state;
		}
	}

	/// <summary>
	/// Starts the owner's 0.25 s send loop, or restarts it on re-enabling if it has stopped.
	/// </summary>
	public void OnEnable () { if (networkView.isMine && !IsInvoking("CheckUpdate")) CheckUpdate(); }
}
