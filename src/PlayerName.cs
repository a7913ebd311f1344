/*
 * Shows a player's name on a floating label and syncs it over Unity networking. The owning copy
 * sends its name to the server, or keeps it there when it is the server. Other client copies ask
 * the server, which answers once its copy holds the name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class PlayerName : MonoBehaviour
{
	public TextMesh text;
	private Transform textTrans;
	private bool isSet;
	private string pName;
	public PlayerName()
	{
		isSet = false;
		pName = string.Empty;
	}

	public void Start()
	{
		textTrans = text.transform;
		if (this.networkView.isMine)
		{
			pName = PlayerInfos.thisName;
			if (!Network.isServer)
			{
				this.networkView.RPC("RecPlayName", RPCMode.Server, new object[1] { pName });
			}
			else
			{
				isSet = true;
			}
		}
		else
		{
			if (!Network.isServer)
			{
				this.networkView.RPC("FdPlayName", RPCMode.Server);
			}
		}
	}

	[RPC]
	public IEnumerator FdPlayName(NetworkMessageInfo info)
	{
		// Until RecPlayName sets the name, this re-polls every quarter second by restarting
		// itself.
		if (!isSet)
		{
			if (DebugConsole.debugMode)
			{
				DebugConsole.Message("waiting for playername");
			}
			yield return new WaitForSeconds(0.25f);
			StartCoroutine("FdPlayName", info);
		}
		else
		{
			this.networkView.RPC("RecPlayName", info.sender, new object[1] { pName });
		}
	}

	public void Update()
	{
		// Points the label's forward axis from the camera outward, so the text reads facing the
		// viewer.
		textTrans.rotation = Quaternion.LookRotation(textTrans.position - GameSetup.currentPlayerCam.position, Vector3.up);
	}

	[RPC]
	public void RecPlayName(string newName)
	{
		text.text = newName;
		pName = newName;
		isSet = true;
	}

	public void Main()
	{
	}
}
