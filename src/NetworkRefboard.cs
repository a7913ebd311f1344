/*
 * Syncs a rideable board across the network. On the owner, OnBoard puts the board model under the
 * rider's "board" child and tells the other peers through NetworkOnBoard. It also starts a 0.25 s
 * CheckUpdate loop that sends position, rotation and velocity, and OffBoard undoes all of this.
 * Remote copies make the rigidbody kinematic, parent the rider under the board and switch off its
 * Networkplayer. In FixedUpdate they ease toward the newest received state. A peer joining late
 * asks the owner through StateQuery, and the server may pass the question on with FwdQuery.
 */
using System.Collections;
using UnityEngine;

public class NetworkRefboard : MonoBehaviour
{
	private PlayerRefboard boardScript;
	private Transform networkPlayerTrans;
	private bool isOnBoard = false;

	public ArrayList playerStateArray = new ArrayList();
	public GameObject vehicleCam;

	public Transform boardModel;

	public void Awake ()
	{
		boardScript = GetComponent<PlayerRefboard>();
	}

	public void Start ()
	{
		if (!networkView.isMine)
		{
			// A non-owner asks the owner whether someone is already riding, so that it can build
			// the same state.
			networkView.RPC("StateQuery", networkView.owner);
			vehicleCam.SetActiveRecursively(false);
		}
	}

	public void OnBoard ()
	{
		networkPlayerTrans = boardScript.playerScript.transform;
		boardModel.parent = deepSearch.Find(networkPlayerTrans, "board");
		X3d.ResetLocalTransform(boardModel);
		boardModel.Rotate(Vector3.right * 90);
		
		networkView.RPC("NetworkOnBoard", RPCMode.Others, boardScript.playerScript.networkView.viewID);
		Invoke("CheckUpdate", 0.25f);
		isOnBoard = true;
	}

	/// <summary>
	/// This is set only on remote copies while a rider is aboard, and it gates the interpolation in
	/// FixedUpdate.
	/// </summary>
	private bool keepUpdating = false;
	[RPC]
	public void NetworkOnBoard (NetworkViewID playerID)
	{
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		keepUpdating = true;
		
		NetworkView playerView = NetworkView.Find(playerID);
		networkPlayerTrans = playerView.transform;
		networkPlayerTrans.parent = transform;
		// The rider's own sync is switched off so that its position comes only from this board's
		// updates. Its disabled RecieveUpdate also ignores incoming states.
		networkPlayerTrans.GetComponent<Networkplayer>().enabled = false;
		networkPlayerTrans.localPosition = Vector3.zero;
		networkPlayerTrans.localRotation = Quaternion.identity;
		
		boardModel.parent = deepSearch.Find(networkPlayerTrans, "board");
		X3d.ResetLocalTransform(boardModel);
		boardModel.Rotate(Vector3.right * 90);
	}

	public void OffBoard ()
	{
		networkPlayerTrans = null;
		X3d.QuickParent(boardModel, transform);
		networkView.RPC("NetworkOffBoard", RPCMode.Others);
		// This stops the loop started in OnBoard. Otherwise updates keep being sent after
		// dismounting.
		CancelInvoke("CheckUpdate");
		isOnBoard = false;
	}

	[RPC]
	public void NetworkOffBoard ()
	{
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		keepUpdating = false;
		
		networkPlayerTrans.parent = null;
		networkPlayerTrans.GetComponent<Networkplayer>().enabled = true;
		networkPlayerTrans = null;
		
		X3d.QuickParent(boardModel, transform);
	}

	public void CheckUpdate ()
	{
		if (rigidbody)
			SendUpdate();
		// It reschedules itself whether or not a rigidbody exists, so only CancelInvoke ends the
		// loop.
		Invoke("CheckUpdate", 0.25f);
	}

	public void SendUpdate ()
	{
		networkView.RPC("RecieveUpdate", RPCMode.Others, transform.position, transform.rotation, rigidbody.velocity);
	}

	[RPC]
	public void RecieveUpdate (Vector3 statePos, Quaternion stateRot, Vector3 stateVeloc, NetworkMessageInfo info)
	{
		PlayerState newState = new PlayerState();
		newState.statePos = statePos;
		newState.stateRot = stateRot;
		newState.stateVeloc = stateVeloc;
		newState.timeStamp = (float)info.timestamp;
		
		if (playerStateArray.Count < 1) playerStateArray.Add(newState);
		else
		{
			// States older than the newest stored one are dropped. Equal timestamps are still
			// appended.
			if (((PlayerState)playerStateArray[playerStateArray.Count - 1]).timeStamp > info.timestamp)
				return;
			
			playerStateArray.Add(newState);
		}
	}

	public void FixedUpdate ()
	{
		if (networkView.isMine)
			return;
		else if (keepUpdating)
		{
			int newest = 0;
			if (playerStateArray.Count > 0)
				newest = playerStateArray.Count - 1;
			else return;
			
			// The factor 0.05 is not scaled by time, so each physics step closes 5% of the
			// remaining gap.
			transform.position = Vector3.Lerp(transform.position, ((PlayerState)playerStateArray[newest]).statePos, 0.05f);
			transform.rotation = Quaternion.Lerp(transform.rotation, ((PlayerState)playerStateArray[newest]).stateRot, 0.05f);
			
			//take care of this array
			if (playerStateArray.Count > 16)
				playerStateArray.RemoveAt(0); // if size of array > than 16, remove the first
		}
	}

	[RPC]
	public void StateQuery (NetworkMessageInfo info)
	{
		// An owner who is riding answers the asker directly. Otherwise, on the server, the asker's
		// identity is passed to the owner so that FwdQuery can reply to that player.
		if (networkView.isMine && isOnBoard)
			networkView.RPC("NetworkOnBoard", info.sender, boardScript.playerScript.networkView.viewID);
		else if (Network.isServer)
			networkView.RPC("FwdQuery", networkView.owner, info.sender);
	}

	[RPC]
	public void FwdQuery (NetworkPlayer player)
	{
		if (isOnBoard)
			networkView.RPC("NetworkOnBoard", player, boardScript.playerScript.networkView.viewID);
	}
}
