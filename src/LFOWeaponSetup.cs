/*
 * Builds and mounts the weapon loadout of one networked vehicle. The owning instance reads its
 * weapon names from static player settings, while other copies get them from the server, which
 * keeps the names in fields and answers requests. Each name is loaded from a Resources folder,
 * instantiated under this object and linked to the fire target, HUD and weapon holder. Weapons are
 * parented onto model bones only once a vehicle model is set and the loadout exists. Colors and,
 * on remote copies, the owner's id are applied afterwards, each polling until its data arrives.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class LFOWeaponSetup : MonoBehaviour {

	public Transform fireTarget;
	public TargetReticle fireTargetScript;
	public LFOHud lfoHUD;

	public LFOWeapons lfoWeapons;
	public NetworkLFOInfo lfoInfos;
	public CustomColor customColors;
	/// <summary>
	/// Taken from PlayerInfos.playerIdentity on the owner only, then copied into each weapon the
	/// owner creates.
	/// </summary>
	public float playerId;
	public Transform vehicleModel;
	public Weapons rightScript;
	public Weapons leftScript;
	public Weapons handScript;
	public Weapons meleeScript;
	public Weapons specScript;
	 
	private PlayerInfos input;
	 
	private NetworkView netView;
	 
	private Transform leftShoulderTrans;
	private Transform rightShoulderTrans;
	private Transform handTrans;
	private Transform meleeTrans;
	private Transform specTrans;
	 
	/// <summary>
	/// On the owner these names come from PlayerInfos in Awake; on the server's copy of a remote
	/// vehicle they are filled by SetWeapons and later handed out to clients.
	/// </summary>
	private string leftString; 
	private string rightString; 
	private string handString; 
	private string specialString; 
	private string techString;
	private string meleeString;
	 
	public GameObject meleePrefab;
	/// <summary>
	/// Gates GetWeapons and GetWeaponsFromSelf: the server only answers once this is true, set in
	/// Start for the host's own vehicle or by SetWeapons.
	/// </summary>
	private bool recievedWeapons;
	/// <summary>
	/// Set once the loadout has been instantiated; CheckVehicleModel waits on it before mounting
	/// anything.
	/// </summary>
	private bool hasInst;

	public LFOWeaponSetup () {
		recievedWeapons=false;
		hasInst=false;
	}

	public void Awake () {
		netView=networkView;

		// Hands the fire target to any component on this object that defines SetFireTarget.
		SendMessage("SetFireTarget",fireTarget);
		
		// Only the owner reads the static PlayerInfos, because those hold the local player's own
		// choices.
		if(netView.isMine){
			leftString=PlayerInfos.leftShoulder; 
			rightString=PlayerInfos.rightShoulder; 
			handString=PlayerInfos.handheld;
			specialString=PlayerInfos.special; 
			techString=PlayerInfos.techObj;
			playerId=PlayerInfos.playerIdentity;
			meleeString=PlayerInfos.meleeString;
		}
	}
	
	public void Start(){
		// Remote copies stop updating and lose aiming; the host reads its own fields, while a
		// client asks the server, which replies with RecieveWeapons.
		if(!netView.isMine){
			enabled=false;			
			if(Network.isServer)
				StartCoroutine(GetWeaponsFromSelf());
			else
				networkView.RPC("GetWeapons",RPCMode.Server);
			//remove aim ability for other players
			fireTargetScript.enabled=false;
		}else{
			// The host already holds the names, so it only marks them received; a client owner
			// pushes them to the server so the server can answer other clients.
			if(Network.isServer)
				recievedWeapons=true;
			else
				netView.RPC("SetWeapons",RPCMode.Server,leftString,rightString,handString,specialString,techString,meleeString);
			// NetworkMelee only stores the prefab; the melee instance is created later in
			// AttachMelee.
			NetworkLeft(leftString);
			NetworkRight(rightString);
			NetworkHand(handString);
			NetworkSpec(specialString);
			NetworkMelee(meleeString);

			AttachTech(techString);

			// Weight accumulates on the owner only and is truncated at each step, e.g. 0 + 2.7
			// gives 2, then 2 + 1.6 gives 3; melee weight is not added.
			if(handScript)
				PlayerInfos.lfoWeight=(int)(PlayerInfos.lfoWeight+handScript.weight);
			if(leftScript)
				PlayerInfos.lfoWeight=(int)(PlayerInfos.lfoWeight+leftScript.weight);
			if(rightScript)
				PlayerInfos.lfoWeight=(int)(PlayerInfos.lfoWeight+rightScript.weight);
			if(specScript)
				PlayerInfos.lfoWeight=(int)(PlayerInfos.lfoWeight+specScript.weight);
			hasInst=true;
		}
	}

	private void AttachMelee() {
		// Instantiates from meleePrefab, which NetworkMelee sets from the loaded name or which the
		// inspector supplies.
		meleeTrans=X3d.PInstantiate(meleePrefab,transform);
		meleeScript=(Weapons)meleeTrans.GetComponent(typeof(Weapons));
		meleeScript.fireTarget=fireTarget;
		lfoWeapons.meleeScript=meleeScript;
		meleeScript.lfoTransform=transform;
		meleeScript.modelTransform=vehicleModel;
		if(netView.isMine)
			meleeScript.isMine=true;

	}

	private void AttachHand() {
		// The hand weapon goes onto the model's "L_Hand" bone at 3.5 scale; resetting the local
		// transform afterwards snaps it onto the bone.
		handTrans.parent=deepSearch.Find(vehicleModel,"L_Hand");
		handTrans.localScale=Vector3.one*3.5f;
		handScript.modelTransform=vehicleModel;
		X3d.ResetLocalTransform(handTrans);
		lfoWeapons.Display(1,false);
	}

	private void AttachLeft() {
		// Shoulder weapons mount on named bones at scale 10, then are reset to sit exactly on the
		// mount.
		leftShoulderTrans.parent=deepSearch.Find(vehicleModel,"uMount_L");
		leftShoulderTrans.localScale=Vector3.one*10;
		leftScript.modelTransform=vehicleModel;
		X3d.ResetLocalTransform(leftShoulderTrans);
	}

	private void AttachRight() {
		rightShoulderTrans.parent=deepSearch.Find(vehicleModel,"uMount_R");
		rightShoulderTrans.localScale=Vector3.one*10;
		rightScript.modelTransform=vehicleModel;
		X3d.ResetLocalTransform(rightShoulderTrans);
	}

	private void AttachSpecial() {
		// The special weapon stays under this root object rather than a model bone.
		specTrans.parent=transform;
		X3d.ResetLocalTransform(specTrans);
	}

	private void CheckVehicleModel() {
		// The model arrives through SetVehicleModel and the loadout arrives separately, in either
		// order, so this retries every 0.25 seconds until both exist.
		if(vehicleModel && hasInst){
			if(leftScript)
				AttachLeft();
			if(rightScript)
				AttachRight();
			AttachMelee();
			if(handScript)
				AttachHand();
			if(specScript)
				AttachSpecial();
			SetWeaponColors();
			// The weapons exist only now, so a remote copy gives them their owner's id here.
			if(!netView.isMine)
				CheckNetworkID();
		}else{
			DebugConsole.LogError("attempted to attach weapons, but veh: "+vehicleModel+" inst: "+hasInst+" checking again in 0.25 seconds"); 
			Invoke("CheckVehicleModel",0.25f);
		}
	}
	
	private void CheckNetworkID() {
		// Polls every 0.3 seconds until the network info carries the owner's id, then gives it to
		// the right, left, hand and melee weapons.
		if(!lfoInfos.isSet){
			Invoke("CheckNetworkID",0.3f);
		}else{
			if(rightScript)
				rightScript.playerId=lfoInfos.playerId;
			if(leftScript)
				leftScript.playerId=lfoInfos.playerId;
			if(handScript)
				handScript.playerId=lfoInfos.playerId;
			if(meleeScript)
				meleeScript.playerId=lfoInfos.playerId;
		}
	}

	[RPC]
	public void SetWeapons (string leftWeap,string rightWeap,string handWeap,string specWeap,string techStr,string melString) {
		// Only the server stores a loadout, since it answers every later request.
		if (!Network.isServer)
			return;
		leftString=leftWeap;
		rightString=rightWeap;
		handString=handWeap;
		specialString=specWeap;
		techString=techStr;
		meleeString=melString;
		recievedWeapons=true;
	}

	/// <summary>
	/// Used by the host for remote vehicles; instead of looping, each wait starts a fresh coroutine
	/// until the names have arrived.
	/// </summary>
	public IEnumerator GetWeaponsFromSelf() {
		if(recievedWeapons){
			RecieveWeapons(leftString,rightString,handString,specialString,techString,meleeString);
			yield break;
		}
		yield return new WaitForSeconds(0.3f);
		StartCoroutine("GetWeaponsFromSelf");	
	}


	[RPC]
	public IEnumerator GetWeapons(NetworkMessageInfo info) {
		//we need to keep check loop on client in case host is still initializing weapons
		if(recievedWeapons){
			// Replies only to the client that asked, with the stored names.
			networkView.RPC("RecieveWeapons",info.sender,leftString,rightString,handString,specialString,techString,meleeString);
			yield break;
		}
		yield return new WaitForSeconds(0.3f);
		StartCoroutine("GetWeapons",info);
	} 

	[RPC]
	public void RecieveWeapons(string leftWeap,string rightWeap,string handWeap,string specWeap,string techStr,string melString) {
		// Same instantiation as the owner's branch in Start, but without adding weight.
		NetworkLeft(leftWeap);
		NetworkRight(rightWeap);
		NetworkHand(handWeap);
		NetworkSpec(specWeap);
		NetworkMelee(melString);
		AttachTech(techStr);
		hasInst=true;
		
	}
	
	public void SetVehicleModel(Transform newVehicle){
		vehicleModel=newVehicle;
		CheckVehicleModel();		
	}
	
	private void AttachTech(string techStr) {
		// An empty tech name is skipped quietly; a name that loads nothing logs a warning. The
		// instance's Tech component gets this object as its root.
		GameObject techObj=Resources.Load("Tech/"+techStr) as GameObject;
		Transform techPrefab=techObj?techObj.transform:null;
		if(techPrefab){
			Transform tech=X3d.PInstantiate(techPrefab,transform);
			((Tech)tech.GetComponent(typeof(Tech))).rootTransform=transform;
		}else if(techStr!=String.Empty)
			DebugConsole.LogWarning("Could not find "+techStr+" tech upgrade");
	}

	private void Special(GameObject newWeapon) {
		specTrans=X3d.PInstantiate(newWeapon,transform);
		specScript=(Weapons)specTrans.GetComponent(typeof(Weapons));
		specScript.fireTarget=fireTarget;
		specScript.lfoTransform=transform;
		lfoWeapons.specScript=specScript;
		// All weapons play through this object's own AudioSource.
		specScript.audioSrc=audio;
		// Only the owner sets isMine, the id and the HUD link; remote copies get the id later in
		// CheckNetworkID.
		if(netView.isMine){
			specScript.playerId=playerId;
			specScript.isMine=true;
			lfoHUD.specScript=specScript;
		}
	}

	public void NetworkSpec(string weaponName) {
		GameObject go=(GameObject)Resources.Load("Special Weapons/"+weaponName);	
		if(go)
			Special(go);
		else if(weaponName!=String.Empty)
			DebugConsole.LogWarning("Could not find "+weaponName+" special weapon.");		
	}

	private void Melee(GameObject newWeapon) {
		// Only remembers the prefab; AttachMelee creates the instance once the model is ready.
		meleePrefab=newWeapon;
	}

	public void NetworkMelee(string weaponName) {
		GameObject go = (GameObject)Resources.Load("Melee Weapons/"+weaponName);
		if(go)
			Melee(go);
		else if(weaponName!=String.Empty)
			DebugConsole.LogWarning("Could not find "+weaponName+"melee weapon");
	}

	private void Handheld(GameObject newWeapon) {
		DebugConsole.Message("attempting to spawn handheld");
		handTrans=X3d.PInstantiate(newWeapon,transform);
		handScript=(Weapons)handTrans.GetComponent(typeof(Weapons));
		handScript.fireTarget=fireTarget;
		handScript.lfoTransform=transform;
		lfoWeapons.handScript=handScript;
		handScript.audioSrc=audio;
		if(netView.isMine){
			handScript.playerId=playerId;
			handScript.isMine=true;
			lfoHUD.handScript=handScript;
		}
	}

	public void NetworkHand(string weaponName) {
		GameObject go=(GameObject)Resources.Load("Hand Weapons/"+weaponName);
		if(go)
			Handheld(go);
		else if(weaponName!=String.Empty)
			DebugConsole.LogWarning("Could not find "+weaponName+" hand weapon.");
	}

	private void LeftShoulder(GameObject newWeapon) {
		leftShoulderTrans=X3d.PInstantiate(newWeapon,transform);
		leftScript=(Weapons)leftShoulderTrans.GetComponent(typeof(Weapons));
		leftScript.lfoTransform=transform;
		leftScript.fireTarget=fireTarget;
		lfoWeapons.leftScript=leftScript;
		leftScript.audioSrc=audio;
		if(netView.isMine){
			leftScript.playerId=playerId;
			leftScript.isMine=true;
			lfoHUD.leftScript=leftScript;
		}
	}
	
	public void NetworkLeft(string weaponName) {
		// Left and right weapons load from the same "Weapons" folder, so one name can be used on
		// either shoulder.
		GameObject go=(GameObject)Resources.Load("Weapons/"+weaponName);
		if(go)
			LeftShoulder(go);
		else if(weaponName!=String.Empty)
			DebugConsole.LogWarning("Could not find "+weaponName+" left weapon.");
	}

	private void RightShoulder(GameObject newWeapon) {
		rightShoulderTrans=X3d.PInstantiate(newWeapon,transform);
		rightScript=(Weapons)rightShoulderTrans.GetComponent(typeof(Weapons));
		rightScript.fireTarget=fireTarget;
		rightScript.lfoTransform=transform;
		rightScript.audioSrc=audio;
		lfoWeapons.rightScript=rightScript;
		if(netView.isMine){
			rightScript.playerId=playerId;
			rightScript.isMine=true;
			lfoHUD.rightScript=rightScript;
		}
	}

	public void NetworkRight(string weaponName) {

		GameObject go=(GameObject)Resources.Load("Weapons/"+weaponName);	
		if(go)
			RightShoulder(go);
		else if(weaponName!=String.Empty)
			DebugConsole.LogWarning("Could not find "+weaponName+" right weapon.");
	}

	public void SetWeaponColors () {
		// Polls every 0.3 seconds until colors are present, then gives the first two entries to
		// each weapon that exists.
		if(customColors.sendingColors.Length>0){
			if(meleeScript)
				meleeScript.SetCol(customColors.sendingColors[0],customColors.sendingColors[1]);
			if(handScript)
				handScript.SetCol(customColors.sendingColors[0],customColors.sendingColors[1]);
			if(rightScript)
				rightScript.SetCol(customColors.sendingColors[0],customColors.sendingColors[1]);
			if(leftScript)
				leftScript.SetCol(customColors.sendingColors[0],customColors.sendingColors[1]);
			if(specScript)
				specScript.SetCol(customColors.sendingColors[0],customColors.sendingColors[1]);
		}else
			Invoke("SetWeaponColors",0.3f);
	}

	public void Main () {}
}
