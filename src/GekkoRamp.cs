using UnityEngine;

public class GekkoRamp : MonoBehaviour {

	public Transform ramp;
	public Transform mainBody;
	public Transform openPos;
	public float moveTime = 1.0f;
	public bool isOpening = true;
	private float startTime;
	public bool canDo = true;

	
	public void Awake () {
		if(!Network.isServer)
			networkView.RPC ("GetState", RPCMode.Server);
	}
	
	[RPC]
	public void GetState (NetworkMessageInfo info) {
		networkView.RPC ("SetState", info.sender, isOpening, startTime);
	}
	
	/// <summary>
	/// Blocks local use for moveTime from when the message arrives, not from netTime.
	/// </summary>
	[RPC]
	public void SetState (bool open, float netTime) {
		isOpening = open;
		startTime = netTime;
		Invoke ("AllowUse", moveTime);
		canDo = false;
	}
	
	// Update is called once per frame
	public void Update () {
		if(isOpening) {
			// Progress is network time since the move started over moveTime, e.g. 0.5 seconds into
			// a 1 second move gives 0.5. Every peer uses the same shared start, so the ramps stay
			// in step.
			ramp.position = Mathfx.Vec3Climb(mainBody.position, openPos.position, (NetX.time - startTime) / moveTime);
			ramp.rotation = Mathfx.QuatClimb(mainBody.rotation, openPos.rotation, (NetX.time - startTime) / moveTime);
		} else {
			ramp.position = Mathfx.Vec3Climb(openPos.position, mainBody.position, (NetX.time - startTime) / moveTime);
			ramp.rotation = Mathfx.QuatClimb(openPos.rotation, mainBody.rotation, (NetX.time - startTime) / moveTime);
		}
	}
	
	[ContextMenu ("Open Ramp")] // works without enabled stuff
	public bool Open () { // returns true if it is open/opening, false if fail.
		if(!canDo) {
			return false;
		}
		
		if(isOpening) { // already opening
			return true;
		}
		
		// NOw can I open
		startTime = NetX.time;
		isOpening = true;
		networkView.RPC ("SetState", RPCMode.Others, isOpening, startTime);
		Invoke ("AllowUse", moveTime);
		canDo = false;
		return true;
	}
	
	[ContextMenu ("Close Ramp")] // works without enabled stuff
	public void Close () {
		// Closing is refused while moving or when already closed. No result is returned, unlike
		// Open.
		if(!canDo || !isOpening) { // internal state; would be nicer to work with enabled. but changing them here is a bit involved.
			return;
		}
		startTime = NetX.time;
		isOpening = false;
		networkView.RPC ("SetState", RPCMode.Others, isOpening, startTime);
		Invoke ("AllowUse", moveTime);
		canDo = false;
	}
	
	public void AllowUse () {
		canDo = true;
	}
}
