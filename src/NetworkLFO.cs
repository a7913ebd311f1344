/*
 * Synchronises an LFO vehicle and its rider over Unity's legacy networking. The owner builds its
 * model once SpawnLFO supplies a model string, then sends position, rotation, velocity and aim
 * point to peers ten times a second. Remote copies call StateQuery on the owner, which answers
 * with SetModelString and NetworkSpawnLFO; SetModels then builds the models and hides a known
 * rider inside the vehicle. Received snapshots are kept sorted by timestamp, and Update eases each
 * remote copy towards a blend of the two oldest. Board visibility and rider exit or re-entry are
 * mirrored to peers through paired RPCs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(NetworkLFOInfo))]
public class NetworkLFO : MonoBehaviour
{
	/// <summary>
	/// Snapshots from RecieveUpdate in ascending timestamp order; Update blends entries 0 and 1 and
	/// drops entry 0 when the pair advances.
	/// </summary>
	public ArrayList playerStateArray		= new ArrayList()	; 
	public float[] currentArr								;
    private Transform networkPlayerTrans						;
	private Transform fireTarget								;
	private LFOWeapons lfoWeapons								;
	private bool isUsingLFO					= false				;
	private string modelString				= string.Empty		;
	private CharacterShadowAssigner shadowScript				;
	
	
	public bool usesBoard					= true 				;
	public Transform userTransform			 					;
	public CustomColor colorScript			 					;
	public ColorLFOBoard boardColor			 					;
	
	public NetworkView netView				 					;
	public Transform thisTrans				 					;
	public Rigidbody thisBody				 					;
	public bool runUpdate					= true 				;
	public bool thisIsMine					= false 			;
	public GameObject vehicleCam			 					;
	public GameObject errorLFO				 					;
	public GameObject errorBoard			 					;
	public GameObject playerModel			 					;
	public GameObject boardModel			 					;
	public Renderer boardMesh									;
	public BoxCollider boardCollider		 					;
	
	private bool hasSetModelString			= false 			;
	
	private Vector3 boardColliderSize		= new Vector3(2.2f  , 10.87563f , 0.2497089f);		//lfo-board - 5 collider
	
	
	/// <summary>
	/// Set in Update each time the oldest snapshot is dropped: lerpZed is the new oldest timestamp,
	/// lerpOne how old the next one already was then, lerpDif the gap between them, lerpPos the
	/// blend factor.
	/// </summary>
	public float lerpZed					= 0;
    public float lerpOne					= 0;
    public float lerpDif					= 0;
    public float lerpPos					= 0;
    
	/// <summary>
	/// Updates per second, giving the 0.1 s interval used by CheckUpdate and by Update while
	/// lerpDif is zero.
	/// </summary>
	private float sendRate					= 10;
	public void Awake()
	{
		netView 			= networkView;
		thisTrans 			= transform;
		thisBody 			= rigidbody;
		shadowScript		= GetComponent<CharacterShadowAssigner>();
		shadowScript.enabled = false;
        lfoWeapons			= GetComponent<LFOWeapons>();
		
		if (netView.isMine)
		{
			thisIsMine 		= true;
			string thisName = PlayerInfos.thisName;
			
		}
	}
	    
	/// <summary>
	/// Remote copies get their motion from snapshots, so their camera and gravity are switched off;
	/// the owner builds its model and starts sending after 0.25 s.
	/// </summary>
	public void Start()
	{
		fireTarget = lfoWeapons.fireTarget;
	    if (!netView.isMine)
	    {
		    netView.RPC ("StateQuery", netView.owner);
		    colorScript.QueryColor();
		    vehicleCam.SetActiveRecursively(false);
		    thisBody.useGravity		= false;
	    }
	    
	    else
	    {
		    StartCoroutine(SetModels());
		    colorScript.SendMeshColors();
			Invoke("CheckUpdate", 0.25f);
	    }
	}
	
	public void SpawnLFO()
	{
		modelString 	= PlayerInfos.modelString;
		hasSetModelString = true;
	}
	
	/// <summary>
	/// Remote copies only start building models here, as Start does not start SetModels for them.
	/// </summary>
	[RPC] public void SetModelString(string modelstring)
	{
		modelString		= modelstring;
		hasSetModelString = true;
		StartCoroutine(SetModels());
	}
	
	/// <summary>
	/// Falls back to errorLFO or errorBoard when Resources has no prefab for the model string; on a
	/// remote copy with no rider known yet, the board goes to AssignBoard when usesBoard is set.
	/// </summary>
	public IEnumerator SetModels()
	{
		// Empty means neither SpawnLFO nor SetModelString has run yet, so the name is polled every
		// 0.2 s.
		while(modelString == string.Empty)
		{
			yield return new WaitForSeconds(0.2f);
		}
	//Load Player/LFO Model
		GameObject model = Resources.Load ("LFO/" + modelString) as GameObject;
		if (model)	playerModel		= (GameObject)Instantiate (model, thisTrans.position, thisTrans.rotation);
		else
		{
			DebugConsole.LogError("Attempted to spawn model for " + modelString + " but could not find it. Spawning placeholder instead");
			playerModel		= (GameObject)Instantiate (errorLFO, thisTrans.position, thisTrans.rotation);
		}
		
	//Load LFO Board Model
		model 			= Resources.Load ("LFO Boards/" + modelString) as GameObject;					
		if (model)	boardModel		= (GameObject)Instantiate (model);					
		else
		{
			if (DebugConsole.debugMode) DebugConsole.LogError("Attempted to spawn board model for " + modelString + " but could not find it. Spawning placeholder instead");
			boardModel		= (GameObject)Instantiate (errorBoard);
		}
	
	//Set LFO Model as child, and setup layer and meshes
		playerModel.transform.parent 			= thisTrans;
		playerModel.transform.localScale 		= Vector3.one*3.5f;
		// Only the owner's vehicle moves to layer 19; remote copies keep the prefab's layer.
		if (netView.isMine)
		{
			gameObject.layer = 19;
			playerModel.SetLayerRecursively(19);
		}	
		int storeLayer = gameObject.layer;
		playerModel.GetComponentInChildren<Renderer>().gameObject.layer		= storeLayer;
		// The first child Renderer gets a MeshFilter holding the skinned mesh and is handed to the
		// colour and shadow scripts.
		MeshFilter meshFilter = playerModel.GetComponentInChildren<Renderer>().gameObject.AddComponent<MeshFilter>();
		meshFilter.mesh			= playerModel.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
		colorScript.SetMesh(playerModel.GetComponentInChildren<Renderer>());
		shadowScript.SpecifiedMesh(playerModel.GetComponentInChildren<Renderer>());		
		SendMessage("SetVehicleModel", playerModel.transform);
		
		
	//Move model under 'Player' on recieving end so, tagging and layer information don't get messed up by drag and drop in hierarchy
		if (!netView.isMine)
		{
		//Player parented to this lfo
			if (networkPlayerTrans)
			{
			//These Componenets need to be disabled ASAP, so Awake functions aren't a problem
			networkPlayerTrans.GetComponent<Networkplayer>().enabled						= false;
			
			networkPlayerTrans.parent					= thisTrans;
			
			networkPlayerTrans.localPosition		= Vector3.zero + new Vector3(0 , 1 , 0); 
			networkPlayerTrans.localRotation 		= Quaternion.identity; 
			DestroyImmediate (networkPlayerTrans.rigidbody);
			
			networkPlayerTrans.gameObject.active 	= false;
		}
		else if (usesBoard)SendMessage("AssignBoard", boardModel.transform, SendMessageOptions.DontRequireReceiver);
		}
		
		//Move Board(s) under root/board on recieving end so, tagging and layer information don't get messed up by drag and drop in hierarchy
		boardModel.layer = gameObject.layer;
		// The board sits at the origin of the child named board found by DeepSearch, with a
		// ColorLFOBoard sharing the vehicle's colour script.
		boardModel.transform.parent 				= playerModel.transform.DeepSearch("board");		
		boardModel.transform.localPosition			= Vector3.zero;
		boardModel.transform.localRotation 			= Quaternion.identity;
		boardMesh 									= boardModel.GetComponentInChildren<Renderer>();
		boardColor									= boardModel.AddComponent<ColorLFOBoard>();
		boardColor.rend								= boardMesh;
		boardColor.colorScript						= colorScript;
		boardModel.transform.ResetLocalTransform();
		BroadcastMessage("SetBoardObject", boardModel.transform, SendMessageOptions.DontRequireReceiver);
		AddBoardColl();
		if (netView.isMine)boardModel.SetLayerRecursively(19);
		
		
	//Specify which model in the holder it should be using
		GetComponent<NetworkLFOInfo>().modelString		= modelString;
	}
	
	
	/// <summary>
	/// A collider already present makes this do nothing, so repeated show requests never stack
	/// colliders.
	/// </summary>
	public void AddBoardColl ()
	{
		if (!usesBoard)return;
		if (boardCollider)return;
		boardCollider 							= boardModel.gameObject.AddComponent<BoxCollider>();
		boardCollider.center 					= new Vector3(0,0, -0.1448528f);
		boardCollider.size						= boardColliderSize;
		if (boardMesh)boardMesh.enabled			= true;
		
	}
	public void DeleteBoardColl ()
	{
		if (!usesBoard)return;
		// boardMesh is only set by SetModels, so a hide request arriving before the models exist
		// is retried every 0.1 s.
		if(!boardMesh)			Invoke("DeleteBoardColl", 0.1f);
		else
		{
			boardMesh.enabled		= false;
			// Unity's null check then reports the collider as missing, so a later AddBoardColl
			// adds a fresh one.
			Destroy(boardCollider);
		}
		
	}
	
	public void BoardDisplay (bool state)
	{
		netView.RPC ("NetLFOBoardDisplay", RPCMode.Others, state);
	}
	
	[RPC] public void NetLFOBoardDisplay (bool state)
	{
		if (state)AddBoardColl ();
		else 	DeleteBoardColl ();
	}
	
	
	/// <summary>
	/// Hides the rider inside this vehicle when isLFO is true; otherwise the vehicle is removed
	/// from GameSetup.
	/// </summary>
	[RPC] public void NetworkSpawnLFO(NetworkViewID playerID , bool isLFO)
	{
	    NetworkView remotePlayer 					= NetworkView.Find(playerID);
		networkPlayerTrans  					 	= remotePlayer.transform;
		isUsingLFO = isLFO;
		
		if (isLFO)
		{			
		    networkPlayerTrans.parent				= 	transform;
		    transform.rigidbody.useGravity			=	false;
		    networkPlayerTrans.GetComponent<Networkplayer>().enabled	=	false;
		    networkPlayerTrans.localPosition				= 	Vector3.zero + new Vector3(0 , 1 , 0); 
			networkPlayerTrans.localRotation 				=	 Quaternion.identity; 
			DestroyImmediate (networkPlayerTrans.rigidbody);
			networkPlayerTrans.gameObject.active 	= false;
		}
		
		else 
		{
			DebugConsole.LogMessage("Recieved spawn info for lfo, but the player isn't actually in it. skipped parenting player to lfo.");
			GameSetup.RemoveLFO(transform);
		}
	}
	
	public void ExitLFO()
	{
		netView.RPC("NetworkExitLFO", RPCMode.Others);
	}
	
	//cannot use 'networkView.viewID' because, at the time exit is used, the playery could have died, or some other problem would have occured, 
	//so I can't send anything RPCs because I don't actually have their ViewID info
	[RPC] public void NetworkExitLFO()
	{
		//skips this function if not used on recieving client
		if (netView.isMine)return;
		if (!networkPlayerTrans)return;
		networkPlayerTrans.gameObject.active 	= true;
		networkPlayerTrans.parent				= null;
		// The rider gets back a kinematic Rigidbody, since NetworkSpawnLFO or SetModels destroyed
		// its old one.
		networkPlayerTrans.gameObject.AddComponent<Rigidbody>();
		GameSetup.RemoveLFO(transform);
		Rigidbody pteroBody						= networkPlayerTrans.rigidbody;
		pteroBody.mass 			= 25;
		pteroBody.drag 			= 1;
		pteroBody.angularDrag 	= 10;
		pteroBody.isKinematic	= true;
	}
	
	public void ReuseLFO()
	{
		netView.RPC("NetworkReuseLFO", RPCMode.Others);
	}
	
	/// <summary>
	/// networkPlayerTrans must already be set, as it is used here without a null check.
	/// </summary>
	[RPC] public void NetworkReuseLFO()
	{
		if (netView.isMine)return;
		GameSetup.AddLFO(transform);
		lfoWeapons.enabled						= true;
		networkPlayerTrans.parent				= 	transform;
	    transform.rigidbody.useGravity			=	false;
	    networkPlayerTrans.GetComponent<Networkplayer>().enabled	=	false;
	    networkPlayerTrans.localPosition				= 	Vector3.zero + new Vector3(0 , 1 , 0); 
		networkPlayerTrans.localRotation 				=	 Quaternion.identity; 
		DestroyImmediate (networkPlayerTrans.rigidbody);
		networkPlayerTrans.gameObject.active 	= false;
	}
	
	/// <summary>
	/// Reschedules itself every 0.1 s whether or not a Rigidbody exists, sending only when one
	/// does.
	/// </summary>
	public void CheckUpdate()
	{
		if (rigidbody)
		{
			SendUpdate();
		}
		Invoke("CheckUpdate" , 1/sendRate);
	}
	
	public void SendUpdate() 
	{
		
		networkView.RPC("RecieveUpdate", RPCMode.Others, thisTrans.position , thisTrans.rotation , thisBody.velocity , fireTarget.position);
    }
    
    [RPC] public void RecieveUpdate(Vector3 statePos, Quaternion stateRot , Vector3 stateVeloc , Vector3 firePos , NetworkMessageInfo info)
	{
		PlayerState newState = new PlayerState();
		newState.statePos 		= statePos;
		newState.stateRot 		= stateRot;
		newState.stateVeloc 	= stateVeloc;
		newState.firePos 		= firePos;
		
		newState.timeStamp 		= (float)info.timestamp;
		// The first snapshot is added directly because SortArray reads the last entry.
		if (playerStateArray.Count < 1)
		{
			playerStateArray.Add(newState);
		}
		else
		{
			SortArray(newState);
		}
	}
	
	
	//called for each update, to sort the new packages in to their proper places in the array
	public void SortArray (PlayerState newState)
	{
		// Keeps timestamps ascending. With [1.0, 1.1, 1.3]: 1.4 is appended; 1.2 stops at i = 2,
		// where 1.1 <= 1.2, and lands before 1.3; 0.9 is dropped, as the loop ends at i = 1
		// without checking before entry 0.
		if (newState.timeStamp > ((PlayerState)playerStateArray[playerStateArray.Count-1]).timeStamp)
		{
			playerStateArray.Add(newState);
		}
		else 
		{
			for (int i = playerStateArray.Count-1; i > 0; i--)
			{
				if (((PlayerState)playerStateArray[i-1]).timeStamp <= newState.timeStamp)
				{
					playerStateArray.Insert (i , newState);
					return;
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Remote copies only, and interpolation needs a pair of snapshots.
	/// </summary>
	public void Update() 
	{
		if (netView.isMine)				return;
		if (!runUpdate)					return;
		if (playerStateArray.Count < 2)	return;
		
		float time 			= (float)Network.time;
				
		// lerpPos is time since the last shift in units of the snapshot gap. Example: snapshots
		// 5.0 and 5.1 shifted in at 5.3 give lerpZed 5.0, lerpOne 0.2, lerpDif 0.1; at 5.35, (5.35
		// - 0.2 - 5.0) / 0.1 - 1 = 0.5.
		if(lerpDif == 0)
		{
			DebugConsole.Message("trying to divide by zero!");
			lerpDif = 1/sendRate;
		}
		
		else
		lerpPos = ( time - lerpOne - lerpZed)/lerpDif-1;
		
		// Each value moves a Time.deltaTime fraction towards the blended target; Unity's Lerp
		// clamps lerpPos to 0..1, so the target stays between the two snapshots.
		thisTrans.position				= Vector3.Lerp(thisTrans.position , 	Vector3.Lerp(((PlayerState)playerStateArray[0]).statePos,((PlayerState)playerStateArray[1]).statePos, lerpPos), Time.deltaTime);
      	thisTrans.rotation				= Quaternion.Lerp(thisTrans.rotation , 	Quaternion.Lerp(((PlayerState)playerStateArray[0]).stateRot,((PlayerState)playerStateArray[1]).stateRot, lerpPos), Time.deltaTime);
		thisBody.velocity				= Vector3.Lerp(thisBody.velocity , 		Vector3.Lerp(((PlayerState)playerStateArray[0]).stateVeloc,((PlayerState)playerStateArray[1]).stateVeloc, lerpPos), Time.deltaTime);
		fireTarget.position				= Vector3.Lerp(fireTarget.position , 	Vector3.Lerp(((PlayerState)playerStateArray[0]).firePos,((PlayerState)playerStateArray[1]).firePos, lerpPos), Time.deltaTime);
  		
  		// Entry 0 is dropped only while more than two remain, so a pair is always left.
  		if (time>= ((PlayerState)playerStateArray[1]).timeStamp+lerpOne && playerStateArray.Count > 2)
  		{
  			playerStateArray.RemoveAt(0);
  			lerpZed = time-(time-((PlayerState)playerStateArray[0]).timeStamp);
  			lerpOne = time-(((PlayerState)playerStateArray[1]).timeStamp);
  			lerpDif = ((PlayerState)playerStateArray[1]).timeStamp - ((PlayerState)playerStateArray[0]).timeStamp;//sets it as the delta position between the current position and the next one
  		}

	}
	
	  
	//called whenever a new client connects. gives them an update on the lfo-board for the user, and who that user is.
	[RPC] public IEnumerator StateQuery(NetworkMessageInfo info) 
	{
		// The owner, or a server copy once it knows the model string, replies after 0.25 s with
		// the model string and any known rider's view ID.
		if (netView.isMine)
		{
			yield return new WaitForSeconds(0.25f);
			NetworkPlayer inPlayer = info.sender;
			netView.RPC("SetModelString", inPlayer , modelString);
			if(userTransform)
				netView.RPC("NetworkSpawnLFO", inPlayer , userTransform.networkView.viewID , PlayerInfos.IsLFO());
		}
		else if (Network.isServer)
		{
			yield return new WaitForSeconds(0.25f);
			if (hasSetModelString)
			{
				NetworkPlayer player = info.sender;
				netView.RPC("SetModelString", player , modelString);
				if(networkPlayerTrans)
					netView.RPC("NetworkSpawnLFO", player , networkPlayerTrans.networkView.viewID , isUsingLFO);
			}
			else
			{
				// Without the model string yet, the query restarts every 0.35 s: 0.1 s here plus
				// 0.25 s at its start.
				yield return new WaitForSeconds(0.1f);
				StartCoroutine("StateQuery" , info);
			}
		}
	}
}
