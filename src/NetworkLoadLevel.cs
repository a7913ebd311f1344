/*
 * Keeps one persistent network object that lets the server switch every peer to a new level.
 * `LoadLevelOf` clears buffered RPCs and sends `NetLoad` to everyone, including peers that join
 * later. `NetLoad` pauses network traffic before loading. `OnLevelWasLoaded` resumes it once the
 * scene is in place.
 */
using UnityEngine;


[RequireComponent (typeof(NetworkView))]

[System.Serializable]
public class NetworkLoadLevel : MonoBehaviour
{
/// <summary>
/// The first instance to wake; the static `LoadLevel` call routes through it.
/// </summary>
public static NetworkLoadLevel thisScript;
public static bool dontDestroy = true;

public NetworkView netView;

void Awake() {
// Cached before the duplicate check, so even a copy about to be destroyed has it set.
netView = networkView;
	// A later copy, such as one in a newly loaded scene, destroys its own GameObject, leaving the
	// surviving instance in charge.
	if(NetworkLoadLevel.thisScript) {
		Destroy(this.gameObject);
		return;
	}else{
		NetworkLoadLevel.thisScript = this;
		DontDestroyOnLoad(this);
		networkView.group = 31;	
		netView.viewID = NetworkViewID.unassigned;
	}
}

void Start() {
}

public static void LoadLevel(int levelInt) {
	NetworkLoadLevel.thisScript.LoadLevelOf(levelInt);	
}

public void LoadLevelOf(int levelInt) {
if(Network.isServer) {
	// Server only: clears buffered RPCs from this view's group and the player, LFO and projectile
	// groups, so peers joining later don't replay calls from the old level.
	Network.RemoveRPCsInGroup(31);
	Network.RemoveRPCsInGroup(NetX.playerGroup);
	Network.RemoveRPCsInGroup(NetX.lfoGroup);
	Network.RemoveRPCsInGroup(NetX.projGroup);
	
	// Buffered, so a client that connects later still receives the newest load call.
	netView.RPC("NetLoad",RPCMode.AllBuffered,levelInt);
	}
}

[RPC]
public void NetLoad(int levelInt) {
	NetworkLoadLevel.dontDestroy = true;
	
	if(DebugConsole.debugMode)DebugConsole.Message("loading a new level, sending disabled");
	// Turns off sending on group 0 and holds incoming messages until `OnLevelWasLoaded` turns them
	// back on.
	Network.SetSendingEnabled(0,false);
	Network.isMessageQueueRunning=false;
	Application.LoadLevel(levelInt);
    NetworkLoadLevel.dontDestroy = false;

}

public void OnLevelWasLoaded() {
	// If the peer has disconnected, nothing is resumed.
	if(Network.peerType==NetworkPeerType.Disconnected) return;
	Network.isMessageQueueRunning = true;
	Network.SetSendingEnabled(0,true);
	netView.viewID = NetworkViewID.unassigned;
	if(DebugConsole.debugMode) DebugConsole.LogMessage("Level finished loading. Sending enabled again");

}
}
