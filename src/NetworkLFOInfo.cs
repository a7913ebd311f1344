/*
 * Shares the owner's name, id and model string: the owner sends them to the server, and other
 * clients ask the server, which replies with SetInfo.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NetworkLFOInfo : MonoBehaviour
{
	public string playerName		= "Bugged NetworkLFOInfo Name";
	public float playerId			= -1;
	public bool isSet				= false;
	public string modelString		= string.Empty;
	
	public void Awake()
	{
		if (networkView.isMine)
		{
			playerName 		= PlayerInfos.thisName;
			playerId 		= PlayerInfos.playerIdentity;
			
			modelString		= PlayerInfos.modelString;
			if (!Network.isServer)	networkView.RPC("SetInfo" , RPCMode.Server , playerName , playerId , modelString);
			else 					isSet 		= true;
		}
		else if (!Network.isServer)	networkView.RPC("GetInfo" , RPCMode.Server);
			
	}
	
	[RPC] public void SetInfo(string inName , float inID , string model)
	{
		playerName 		= inName;
		playerId 		= inID;
		isSet			= true;
		
		modelString		= model;
	}

	/// <summary>
	/// The server waits in 0.25 s steps until the values arrive, then answers only the asking
	/// client.
	/// </summary>
	[RPC] public IEnumerator GetInfo(NetworkMessageInfo info)
	{
		if (!isSet)
		{
			yield return new WaitForSeconds (0.25f);
			StartCoroutine("GetInfo" , info);
		}
		else
			networkView.RPC("SetInfo" , info.sender , playerName , playerId , modelString);
	}
} 
