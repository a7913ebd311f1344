/*
 * Drives the locally owned player character: each physics step it reads steer, pitch, sprint and
 * jump input from PlayerInfos, turns it into velocity changes relative to the camera's yaw, and
 * turns the body to face the move. Entering a vehicle or spectating removes the Rigidbody and
 * disables this script, and StopVehicle rebuilds both. Damage is routed by ApplyDamage either to
 * the owning peer by RPC or applied locally, with a respawn at a random lobby spawn when health
 * runs out. Non-owned copies disable themselves in Awake, so FixedUpdate and OnGUI run only for
 * the owner.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class PlayerMovement : MonoBehaviour
{
	public float speed = 6f;
	public float sprint = 2f;
	public float jumpSpeed = 8f;
	public float gravity = 20f;
	public float jumpTimer = 2f;
	public Transform cam;

	//private variables
	private Rigidbody body;
	private Transform trans;
	private Vector3 moveDirection = Vector3.zero;
	private Quaternion oldrot;
	private bool isJumping = false;
	private bool canWalk = true;
	public PlayerCollChecker collChecker;
	PlayerInfos playerInfos;
	
	public Transform refboardPrefab;
	public GameObject spectatePrefab;
	public GameObject playerCam;

	
	//spawned prefabs
	private GameObject spawnedSpectate;
	private GameObject spawnedBoard;
	private CharacterShadowAssigner shadowScript;
	private AnimationPlayer animScript;
	private DontGoThroughThings dontGo;
	
	//playerstats
	private int health = 100;
	public float hitTimeout;
	private bool isDieing;
	private bool isInvincible;
	
	public Renderer playerMesh;
	// Use this for initialization
	void Awake () {
		// Helper components are looked up once here, and later methods use them without null
		// checks.
		dontGo = GetComponent(typeof(DontGoThroughThings)) as DontGoThroughThings;
		body = rigidbody;
		trans = transform;
		
		playerInfos = PlayerInfos.thisScript; 
		shadowScript = GetComponent(typeof(CharacterShadowAssigner)) as CharacterShadowAssigner;
		collChecker = GetComponent(typeof(PlayerCollChecker)) as PlayerCollChecker;
		animScript = GetComponent(typeof(AnimationPlayer)) as AnimationPlayer;
		GetMesh();
		// The script is disabled for remote copies, but the RPC methods below can still be invoked
		// on them.
		if(!networkView.isMine)enabled = false;
	}
	
	// Use this for initialization
	void Start () {
		PlayerInfos.myPlayer = this;
		
		    GameSetup.ChangeCam(playerCam.transform);
			gameObject.layer = 19;
			
	}
	
	/// <summary>
	/// The child Renderer may not exist yet at spawn, so this retries every 0.05 s until one is
	/// found.
	/// </summary>
	public void GetMesh () {
		playerMesh = GetComponentInChildren(typeof(Renderer)) as Renderer;
		if(!playerMesh)Invoke("GetMesh",0.05f);
	}
	
	public void FixedUpdate () {
		// StopVehicle sets drag to 1. Walking instead relies on the per-step velocity halving in
		// WalkMove.
		body.drag = 0;
		WalkMove();
		if(PlayerInfos.OutOfBounds())Respawn();
	}
	
	public void UseOpenVehicle(){
		animScript.vehicleMode = vehicle.open;
		UseVehicle();
	}
	
	/// <summary>
	/// Shared path for every vehicle and spectate mode. Destroying the Rigidbody stops physics
	/// moving the player until StopVehicle adds a new one.
	/// </summary>
	void UseVehicle () {
		PlayerInfos.AllowStore(false);
		
		(GetComponent(typeof(Networkplayer)) as Networkplayer).enabled=false;
		collChecker.enabled = true;
		dontGo.CheckState(false);
		
		playerCam.SetActiveRecursively(false);
		
		DestroyImmediate(rigidbody);
		enabled = false;
	}
	
	public void StopVehicle () {
		// The Rigidbody is rebuilt from scratch. freezeRotation matters because WalkMove sets the
		// rotation directly.
		if(!rigidbody)gameObject.AddComponent("Rigidbody");
		body = rigidbody;
		body.mass = 25;
		body.drag = 1;
		body.angularDrag = 10;
		body.isKinematic=false;
		body.freezeRotation = true;
		collider.isTrigger = false;
		shadowScript.EnableShadow();
		playerMesh.enabled = true;
		enabled = true;
		collChecker.enabled = false;
		
		playerCam.SetActiveRecursively(true);
		GameSetup.ChangeCam(playerCam.transform);
		body.isKinematic=false;
		(GetComponent(typeof(Networkplayer)) as Networkplayer).enabled=true;
		(GetComponent(typeof(Networkplayer)) as Networkplayer).NetMeshVis(true);
		dontGo.CheckState(true);
		animScript.vehicleMode = vehicle.exited;
		PlayerInfos.AllowStore(true);
		PlayerInfos.UseLFO(false);
		PlayerInfos.EnableInput();
	}
	/// <summary>
	/// Enclosed vehicles hide the player: the collider becomes a trigger, and the shadow, local
	/// mesh and networked mesh are turned off.
	/// </summary>
	public void UseEnclosedVehicle () {
		animScript.vehicleMode = vehicle.enclosed;
		collider.isTrigger = true;
		shadowScript.DisableShadow();
		playerMesh.enabled = false;
		(GetComponent(typeof(Networkplayer)) as Networkplayer).NetMeshVis(false);
		UseVehicle();
	}
	
	
	//move method for walking on the ground
	public void WalkMove (){
		// The direction is cleared every step, so a step with no walk input reaches the final else
		// and keeps the last facing.
		moveDirection = Vector3.zero;
		if(PlayerInfos.jumpMom){
			if(!isJumping){
			// A single upward velocity change of 4 in local space. isJumping blocks further jumps
			// and all walking until OnCollisionEnter clears it.
			body.AddRelativeForce(Vector3.up*4, ForceMode.VelocityChange);
			
			animScript.Jump(true);
			isJumping = true;
			}
		}
		else {
			if(!isJumping){
				moveDirection = new Vector3 (PlayerInfos.steer, 0, PlayerInfos.pitch);
				// Normalizing keeps diagonals from being faster, and a zero vector stays zero. For
				// example, steer 1 and pitch 1 give about (0.71,0,0.71); times speed 6 that is
				// 4.24 per axis, or 8.49 when sprinting.
				moveDirection.Normalize ();
				if(PlayerInfos.sprintBool)moveDirection = moveDirection*speed*sprint;
					else moveDirection *= speed;
				
				
				// Halving world x and z velocity each step, before the force below is added, acts
				// as friction. With a constant push a the speed settles where v = v/2 + a, so v =
				// 2a, which is 12 for a plain walk at speed 6.
				body.velocity = new Vector3(body.velocity.x/2,body.velocity.y,body.velocity.z);
				body.velocity = new Vector3(body.velocity.x,body.velocity.y,body.velocity.z/2);

			}
		}

		// Input moves the player only while canWalk is set and the cursor is locked.
		if ((!Mathf.Approximately(moveDirection.sqrMagnitude, 0)) && canWalk && Screen.lockCursor){
         	Vector3 point;
			Vector3 dest;
         	Quaternion rotation;
         	
         	var camParent = cam.parent;
			// The camera is detached so that rotating the body does not swing it. It is reattached
			// below.
			cam.parent = null;
			// Only the camera's yaw is copied, so forward input follows where the camera looks on
			// the ground plane.
			trans.rotation = Quaternion.identity;
			
			var myRot = cam.eulerAngles.y;
			
         	var myEuler = trans.eulerAngles;
         myEuler.y = myRot;
         trans.eulerAngles = myEuler;
			
         	var  localMove = moveDirection;
         	moveDirection =trans.TransformDirection(moveDirection);
         	// The transformed point minus the position equals the world move direction, so
         	// LookRotation faces the body along the move. That direction is non-zero here.
         	point = trans.TransformPoint(localMove);
			
         	dest = point-trans.position;
         	
         	rotation = Quaternion.LookRotation(dest);
         	
         	trans.rotation = rotation;
			
			cam.parent = camParent;
			body.AddForce(moveDirection,ForceMode.VelocityChange);
         	// The facing is stored so that idle steps restore it instead of any drift.
         	oldrot = trans.rotation;
         	
         }else {
         trans.rotation = oldrot;
         	
         	}
	}
	//////===================================hitfall====================
	
	public void OnCollisionEnter(Collision collisionInfo) {
		if(isJumping){
			
			isJumping=false;
			// A relative speed above 10 counts as a hard landing. Vector3.one*100 easily passes
			// HitHard's own threshold.
			if(collisionInfo.relativeVelocity.sqrMagnitude>100)	StartCoroutine(HitHard(Vector3.one*100));
				else animScript.Jump(false);
		}
	}
	
	public void VehiclePlayerHit () {
		StartCoroutine(HitHard(Vector3.one*100));
	}
	
	public void WentThroughSomething (Vector3 speed){
		StartCoroutine(HitHard(speed));	
	}
	
	[ContextMenu ("Hit Hard")]
	public IEnumerator HitHard(Vector3 speed){
		body.velocity = body.velocity / 3;
		
		if(speed.sqrMagnitude>100&&Time.time-hitTimeout>4.5f){
			hitTimeout = Time.time;
			animScript.StartCoroutine(animScript.Fall());
			yield return new WaitForSeconds(1.0f);
			
			body.velocity =  body.velocity/2;
			yield return new WaitForSeconds(3.5f);
			animScript.StopFall();
		}
		yield return null;
	}
	
	public void Respawn(){
		var spawners = GameObject.FindGameObjectsWithTag("Lobbyspawn");
		DebugConsole.Message("spawns: "+spawners.Length);
		// The integer Random.Range excludes its upper bound, so any spawner can be picked. At
		// least one object tagged Lobbyspawn must exist.
		var chosen = spawners[UnityEngine.Random.Range(0,spawners.Length)].transform;
		dontGo.SetLastPosition(chosen.position);
		trans.position = chosen.position;
		body.velocity = Vector3.zero;
		trans.rotation = chosen.rotation;
		isDieing=false;
		health = 100;
	}
	/// <summary>
	/// Remote copies forward every damage message to the owner, using the shorter RPC when the
	/// position is zero. The owner ignores its own messages and applies all others.
	/// </summary>
	public void ApplyDamage (Damage msg) {
		// someone send a damage msg, happens only on the right player, and the source player 
		if(msg.pId == PlayerInfos.playerIdentity && networkView.isMine){
			// if we are the vehicle we dont apply damage to our self?
		}else if (!(msg.pId == PlayerInfos.playerIdentity) && !networkView.isMine)		// if the msg is not from me and i am somebodyelse, send if to the network
			// if the pos is zero we dont need it, so send the other message
			if(msg.pos == Vector3.zero) networkView.RPC("ApplyNetworkDamage",networkView.owner,msg.ToVector3());
				else networkView.RPC("ApplyNetworkPosDamage",networkView.owner,msg.ToVector3(),msg.pos);
		else if(msg.pId == PlayerInfos.playerIdentity&&!networkView.isMine) {
			if(msg.pos == Vector3.zero)networkView.RPC("ApplyNetworkDamage",networkView.owner,msg.ToVector3());
				else networkView.RPC("ApplyNetworkPosDamage",networkView.owner,msg.ToVector3(),msg.pos);
		}else {
			// we are the damaged person
			if(!networkView.isMine) return;
			if(isInvincible)return;
			
		// The cast truncates fractional damage.
		health = (int)(health - msg.amount);
		   		if(msg.pos != Vector3.zero)Debug.DrawLine(transform.position,msg.pos,Color.yellow);
		if(health <= 0){
			health = 0;
			DebugConsole.Message("player");
			// isDieing stops a second respawn, and Respawn clears it again and restores health to
			// 100.
			if(!isDieing){
				isDieing=true;
				Respawn();
			}
		}
		}
	}
	
	[RPC] 
	public void ApplyNetworkDamage (Vector3 msg) {
		// Rebuilds the Damage on the owner and re-enters ApplyDamage, which then takes the local
		// apply branch.
		ApplyDamage(new Damage(msg));
	}
	
	[RPC] 
	public void ApplyNetworkPosDamage (Vector3 msg, Vector3 msgPos) {
		ApplyDamage(new Damage(msg,msgPos));	
	}
	
	public void OnEnable () {
		body = rigidbody;
		(GetComponent(typeof(DontGoThroughThings)) as DontGoThroughThings).OnEnable();
		
	}
	
	/// <summary>
	/// Keeps one board per player: the old one and its buffered RPCs in the board group are
	/// removed, then after 0.2 s a new one spawns half a unit up and ahead.
	/// </summary>
	public IEnumerator SpawnRefboard(){
		
		if(spawnedBoard){
		Network.Destroy(spawnedBoard);
		Network.RemoveRPCs(Network.player,NetX.prefboardGroup);
		}
		
		yield return new WaitForSeconds(0.2f);
		var spawned =  Network.Instantiate(refboardPrefab,transform.position + Vector3.up*0.5f+ transform.forward*0.5f,transform.rotation,NetX.prefboardGroup) as Transform;
		spawnedBoard = spawned.gameObject;
	}
	
	/// <summary>
	/// The spectator starts at a random object tagged LFO, or at the player if there is none.
	/// Unlike UseEnclosedVehicle, this path leaves the player mesh visible.
	/// </summary>
	public void SpawnSpectate(){
		if(spawnedSpectate)Destroy(spawnedSpectate);
		
		// find Lfo to hover
		var LFOs = GameObject.FindGameObjectsWithTag("LFO");
		Transform lastLfo = null;
		if(LFOs.Length>0) lastLfo = LFOs[UnityEngine.Random.Range(0,LFOs.Length)].transform;
		
		Vector3 pos;
		
		if(lastLfo) pos = lastLfo.position;
		else pos = transform.position;
		
		
		spawnedSpectate = Instantiate(spectatePrefab,pos,transform.rotation) as GameObject;
		(spawnedSpectate.GetComponent(typeof(SpectatorControl)) as SpectatorControl).origiPlayerScript = this;
		
		animScript.vehicleMode = vehicle.enclosed;
		PlayerInfos.AllowStore(false);
		UseVehicle();
	}
	
	
	
	public void OnGUI () {
		// The buttons appear only while the cursor is unlocked, which is also when WalkMove
		// ignores movement.
		if(Screen.lockCursor || PlayerInfos.IsUsingStore())return;
		GUI.depth = -26;
		
		// A 130-pixel-wide column in the lower-left half of the screen.
		GUILayout.BeginArea(new Rect(0,Screen.height/2,130,Screen.height/2));
		
		if(GUILayout.Button("Spawn\nrefboard",GameSetup.mainSkin.GetStyle("graybackbutton"))){
			StartCoroutine(SpawnRefboard());
		}
		
		if(GUILayout.Button("Respawn",GameSetup.mainSkin.GetStyle("graybackbutton"))){
			Respawn();
		}
		
		if(GUILayout.Button("Spectate",GameSetup.mainSkin.GetStyle("graybackbutton"))){
			SpawnSpectate();
		}
		
		GUILayout.EndArea();
	}
}
