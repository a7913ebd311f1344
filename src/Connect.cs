/*
 * Provides a single scene-wide hook for legacy Unity networking: its callbacks log connection
 * events, and a static Disconnect lets other code close the connection. Awake stores the instance
 * in a static field. Disconnect then runs a coroutine on that instance, which plays the ambience
 * break sound, waits 1.8 seconds and only then disconnects.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Connect : MonoBehaviour
{
	public string connectToIP;
	public int connectPort;
	/// <summary>
	/// Set in Awake; Disconnect uses it and fails if no instance has woken yet.
	/// </summary>
	private static Connect thisScript;
	public ambience ambienceScript;
	public GUISkin skin;

	public Connect()
	{
		connectToIP = "127.0.0.1";
		connectPort = 25001;
	}

	public virtual void Awake()
	{
		thisScript = this;
	}

	public virtual void OnConnectedToServer()
	{
		if (DebugConsole.debugMode) Debug.Log("This CLIENT has connected to a server");
	}

	public virtual void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		if (DebugConsole.debugMode) Debug.Log("This SERVER OR CLIENT has disconnected from a server");
	}

	public virtual void OnFailedToConnect(NetworkConnectionError error)
	{
		if (DebugConsole.debugMode) Debug.Log("Could not connect to server: " + error);
	}

	public virtual void OnPlayerConnected(NetworkPlayer player)
	{
		if (DebugConsole.debugMode) Debug.Log("Player connected from: " + player.ipAddress + ":" + player.port);
	}

	public virtual void OnServerInitialized()
	{
		if (DebugConsole.debugMode) Debug.Log("Server initialized and ready");
	}

	public virtual void OnPlayerDisconnected(NetworkPlayer player)
	{
		if (DebugConsole.debugMode) Debug.Log("Player disconnected from: " + player.ipAddress + ":" + player.port);
	}

	public virtual void OnFailedToConnectToMasterServer(NetworkConnectionError info)
	{
		// Unlike the other callbacks, this log is not gated by DebugConsole.debugMode.
		Debug.Log("Could not connect to master server: " + info);
	}

	public virtual void OnNetworkInstantiate(NetworkMessageInfo info)
	{
		if (DebugConsole.debugMode) Debug.Log("New object instantiated by " + info.sender);
	}

	public static void Disconnect()
	{
		// A static method cannot start a coroutine itself, so it borrows the stored instance.
		thisScript.StartCoroutine(thisScript.Disconnet());
	}

	public IEnumerator Disconnet()
	{
		ambienceScript.PlayBreak();
		// This delay gives the break sound time to play before the connection closes.
		yield return new WaitForSeconds(1.8f);
		// The argument is the timeout, in milliseconds, for telling the other side about the
		// disconnect.
		Network.Disconnect(200);

		yield break;
	}

	public virtual void Main() { }
}
