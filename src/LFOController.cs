/*
 * Drives a piloted vehicle that switches between car, flight and walk modes. Each mode turns on a
 * different set of sibling scripts and reshapes the capsule collider and rigidbody. Awake gathers
 * those components, shuts them all off and calls UseLFO: on the owning client that starts car
 * mode, the camera and health, while remote copies only enable network syncing. Update reads
 * shared PlayerInfos flags to switch modes. Damage seen on any peer is routed by RPC to the owner,
 * who subtracts integrity and, at zero, moves the pilot to a lobby spawn and has every peer burn
 * or explode the vehicle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;
#pragma warning disable 1591

[Serializable]
public class LFOController : UnityEngine.MonoBehaviour
{
	public LFOWeapons lfoWeapons;

	[UnityEngine.HideInInspector]
	public LFORefboard lfoRefboard;

	[UnityEngine.HideInInspector]
	public LFOCar lfoCar;

	[UnityEngine.HideInInspector]
	public LFOWalker lfoWalker;

	[UnityEngine.HideInInspector]
	public NetworkLFO networkLFO;

	[UnityEngine.HideInInspector]
	public AnimationLFO animLFO;

	public UnityEngine.GameObject orbitCam;

	public UnityEngine.GameObject levelInd;

	public LFOCam camScript;

	[UnityEngine.HideInInspector]
	public PlayerInfos inputScript;

	public LFOHud lfoHud;

	public float velocityMagnitude = 0f;

	public UnityEngine.Transform leftShoulder;

	public UnityEngine.Transform rightShoulder;

	public UnityEngine.Transform rightHand;

	public UnityEngine.Transform leftHand;

	public float integrity = 100;

	public DamageIndicator dIndicator;

	public UnityEngine.Transform userTransform;

	public UnityEngine.GameObject deathCam;

	public UnityEngine.GameObject explosion;

	public UnityEngine.GameObject burnHole;

	/// <summary>
	/// Current mode: 1 walk, 2 car, 3 flight. The default 2 matches the car mode that UseLFO starts
	/// in, and Update reads this to pick the next mode.
	/// </summary>
	protected int controlState = 2;

	protected UnityEngine.CapsuleCollider capCollider;

	/// <summary>
	/// Capsule for flight and walk, upright along Y (direction 1). Height 7 centred 3.5 up spans y
	/// 0 to 7, with radius 2.5.
	/// </summary>
	protected float flightRad = 2.5f;

	protected float flightHeight = 7;

	protected UnityEngine.Vector3 flightPos = new UnityEngine.Vector3(0, 3.5f, 0);

	protected int flightAxis = 1;

	/// <summary>
	/// The car capsule lies along Z (direction 2). Height 8 centred at z -1.6 spans z -5.6 to 2.4,
	/// and radius 1.7 at y 1.7 puts its underside at y 0.
	/// </summary>
	protected float carHeight = 8;

	protected int carAxis = 2;

	protected float carRad = 1.7f;

	protected UnityEngine.Vector3 carPos = new UnityEngine.Vector3(0, 1.7f, 1.6f * -1);

	protected bool isInvincible = false;

	/// <summary>
	/// Set by the first lethal hit, so later hits during the same death don't call DestroyLFO or
	/// send the kill again.
	/// </summary>
	protected bool isDieing = false;

	/// <summary>
	/// Position of the last hit that carried a nonzero position. BurnLFO aims the burn hole from
	/// the vehicle toward it.
	/// </summary>
	protected UnityEngine.Vector3 lastHitPos;

	/// <summary>
	/// Weapon id of the last hit that passed the checks in ApplyDamage. DestroyLFO burns the
	/// vehicle when it is -7 and explodes it otherwise.
	/// </summary>
	protected int lastType;

	/// <summary>
	/// Set by SetVehicleModel and used by BurnLFO.
	/// </summary>
	public UnityEngine.Transform veh;

	public UnityEngine.GameObject vehObj;


	public LFOController()
	{
	}

	public void Awake()
	{
		 inputScript = PlayerInfos.thisScript;
		 lfoRefboard = this.GetComponent<LFORefboard>();
		 lfoWeapons = this.GetComponent<LFOWeapons>();
		 lfoCar = this.GetComponent<LFOCar>();
		 lfoWalker = this.GetComponent<LFOWalker>();
		 networkLFO = this.GetComponent<NetworkLFO>();
		 animLFO = this.GetComponent<AnimationLFO>();
		 // Cameras start hidden; the owner path of UseLFO turns them back on.
		 orbitCam.SetActiveRecursively(false);
		 levelInd.SetActiveRecursively(false);
		 camScript = orbitCam.GetComponent<LFOCam>();
		 capCollider = ((UnityEngine.CapsuleCollider)RuntimeServices.Coerce(((UnityEngine.Collider)this.collider), typeof(UnityEngine.CapsuleCollider)));
		 // Everything is switched off first, so UseLFO decides from scratch what runs on the owner
		 // and what runs on a remote copy.
		 this.DisableLFOScripts();
		 this.UseLFO();
	}

	public virtual void Update()
	{
		UnityEngine.Debug.DrawRay(this.transform.TransformPoint(this.rigidbody.centerOfMass), UnityEngine.Vector3.up * 3);
		// Modes switch only while PlayerInfos.carMom is set. With sprintBool, any mode but walk
		// goes to walk, and walk goes to flight. Without it, car goes to flight and flight goes to
		// car, while walk stays put. Each switch returns, so that frame skips the bounds check.
		if (PlayerInfos.carMom)
		{
			if (PlayerInfos.sprintBool)
			{
				if (!(controlState == 1)) {
					 this.WalkMode();
					 return;
				}
				if (controlState == 1) {
					 this.FlightMode();
					 return;
				}
			}
			else
			{
				if (controlState == 2) {
					 this.FlightMode();
					 return;
				}
				if (controlState == 3) {
					 this.CarMode();
					 return;
				}
			}
		}
		// Being out of bounds costs 1000 damage on every frame this check runs, through the normal
		// ApplyDamage path.
		if (PlayerInfos.OutOfBounds()) {
			this.TraparDamage();
		}
	}

	public void OnGUI()
	{
		// No button while the cursor is locked or the store is open. The area is 130 wide and
		// covers the lower half of the screen, for example y 360 to 720 on a 720-high screen.
		if (UnityEngine.Screen.lockCursor || PlayerInfos.IsUsingStore())
         { return;
        }
		UnityEngine.GUI.depth = -26;
		UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(0, (UnityEngine.Screen.height / 2), 130, (UnityEngine.Screen.height / 2)));
		if (UnityEngine.GUILayout.Button("Exit LFO", GameSetup.mainSkin.GetStyle("graybackbutton")))
		{
			// Acts on PlayerInfos.myLFO, which UseLFO sets on the owner.
			PlayerInfos.myLFO.ExitLFO();
		}
		UnityEngine.GUILayout.EndArea();
	}

	public void ExitLFO()
	{
		UnityEngine.Transform userT;
		// If no PlayerMovement child exists, the property lookup fails and the catch returns
		// without changing anything.
		try
		{
			userT = ((UnityEngine.Transform)RuntimeServices.Coerce(RuntimeServices.GetProperty(((PlayerMovement)(UnityEngine.Component)this.GetComponentInChildren<PlayerMovement>()), "transform"), typeof(UnityEngine.Transform)));
		}
		catch (Exception )
		{
			DebugConsole.LogError("Attempted to find player object in heirarchy, but couldn't");
			return;
		}
		networkLFO.ExitLFO();
		userT.parent = null;
		// The pilot is unparented so it stops following the vehicle, then placed two units in
		// front of it.
		userT.position = this.transform.position + this.transform.forward * 2;
		userT.GetComponent<PlayerMovement>().StopVehicle();
		orbitCam.SetActiveRecursively(false);
		levelInd.SetActiveRecursively(false);
		// This also disables this behaviour, so OnGUI stops drawing the Exit button.
		this.DisableLFOScripts();
		PlayerInfos.UseLFO(false);
		((UnityEngine.Component)this).SendMessage("Useable");
	}

	public void DestroyLFO()
	{
		PlayerInfos.DisableInput();
		PlayerMovement userController = this.GetComponentInChildren<PlayerMovement>();
		UnityEngine.Transform userT;
		// With no pilot child the pilot has already left, so the empty vehicle simply explodes
		// over the network.
		if ((bool)(UnityEngine.Object)userController)
		{
			userT = userController.transform;
		}
		else
		{
			DebugConsole.LogMessage("Attempted to find player object in heirarchy, but couldn't. We've probably already exited the lfo");
			this.DestroyExitedLFO();
			return;
		}
		networkLFO.ExitLFO();
		userT.parent = null;
		UnityEngine.GameObject[] sp = UnityEngine.GameObject.FindGameObjectsWithTag("Lobbyspawn");
		// Needs at least one Lobbyspawn object. The integer Random.Range excludes its upper bound,
		// so with 3 spawns the index is 0, 1 or 2.
		UnityEngine.Transform spawnPoint = sp[((int)(RuntimeServices.NormalizeArrayIndex(sp, UnityEngine.Random.Range(0, sp.Length))))].transform;
		userT.position = spawnPoint.position;
		userT.rotation = spawnPoint.rotation;
		this.DisableLFOScripts();
		// The death camera starts at the orbit camera's pose, and that camera is then destroyed.
		UnityEngine.GameObject newCam = ((UnityEngine.GameObject)(UnityEngine.Object)UnityEngine.Object.Instantiate(deathCam, orbitCam.transform.position, orbitCam.transform.rotation));
		DeathCam dCam = newCam.GetComponent<DeathCam>();
		UnityEngine.Object.Destroy(orbitCam);
		// Weapon id -7 gets the burn effect with a 5 s death camera; any other id gets the
		// explosion and 2 s. Both RPCs go to all peers, including this one.
		if (lastType == - 7)
		{
			dCam.StartCoroutine(dCam.DeathCamera(this.transform.position, userController, 5f));
			PlayerInfos.UseLFO(false);
			this.networkView.RPC("BurnLFO", UnityEngine.RPCMode.All);
		}
		else
		{
			dCam.StartCoroutine(dCam.DeathCamera(this.transform.position, userController, 2f));
			PlayerInfos.UseLFO(false);
			this.networkView.RPC("ExplodeLFO", UnityEngine.RPCMode.All);
		}
		// Clears the owner's buffered RPCs in the LFO group, so peers that join later don't replay
		// them on a vehicle that no longer exists.
		UnityEngine.Network.RemoveRPCs(this.networkView.owner, NetX.lfoGroup);
	}

	public UnityEngine.Vector3 CalcPointFromDir(UnityEngine.Vector3 d, UnityEngine.Vector3 c)
	{
		// d is not read; the result is a random point within one unit of c.
		return c + UnityEngine.Random.insideUnitSphere;
	}

    [UnityEngine.RPC]
    public IEnumerator BurnLFO()
    {
		// Each weapon script that exists is destroyed, so none of them runs during the 1.5 s burn.
		if ((bool)(UnityEngine.Object)lfoWeapons.handScript)
		{
			UnityEngine.Object.Destroy(lfoWeapons.handScript);
		}
		if ((bool)(UnityEngine.Object)lfoWeapons.leftScript)
		{
			UnityEngine.Object.Destroy(lfoWeapons.leftScript);
		}
		if ((bool)(UnityEngine.Object)lfoWeapons.rightScript)
		{
			UnityEngine.Object.Destroy(lfoWeapons.rightScript);
		}
		if ((bool)(UnityEngine.Object)lfoWeapons.specScript)
		{
			UnityEngine.Object.Destroy(lfoWeapons.specScript);
		}
		if ((bool)(UnityEngine.Object)lfoWeapons.meleeScript)
		{
			UnityEngine.Object.Destroy(lfoWeapons.meleeScript);
		}
		// Unparenting keeps the model out of the network destroy below; it is destroyed separately
		// on the last line.
		veh.parent = null;
		var sm = vehObj.GetComponent<UnityEngine.SkinnedMeshRenderer>();
		// The burn hole sits at the mesh centre, facing from the vehicle toward lastHitPos.
		UnityEngine.Quaternion rot = UnityEngine.Quaternion.LookRotation(lastHitPos - this.transform.position, this.transform.up);
		var burnPrint = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(burnHole, sm.bounds.center, rot)).GetComponent<BurnHole>();
		// The second sending color tints the hole only when at least two colors exist.
		if (networkLFO.colorScript.sendingColors.Length > 1)
		{
			burnPrint.lfoCol = networkLFO.colorScript.sendingColors[1];
		}
		UnityEngine.Object.Destroy(((UnityEngine.Component)burnPrint).gameObject, 1.5f);
		yield return new UnityEngine.WaitForSeconds(1.5f);
		UnityEngine.Object.Instantiate(explosion, veh.position, veh.rotation);
		// Only the owner network-destroys the LFO; other peers just spawn their local explosion.
		if (this.networkView.isMine)
		{
			UnityEngine.Network.Destroy(this.networkView.viewID);
		}
		UnityEngine.Object.Destroy(veh.gameObject);
	}

    [UnityEngine.RPC]
	public void ExplodeLFO()
	{
		// Runs on every peer, so each one spawns its own local explosion.
		UnityEngine.Object.Instantiate(explosion, this.transform.position, this.transform.rotation);
		if (this.networkView.isMine)
		{
			UnityEngine.Network.Destroy(this.networkView.viewID);
		}
	}

	public void DestroyExitedLFO()
	{
		// Called directly rather than by RPC, so the explosion is network-instantiated in group 0
		// to reach the other peers.
		UnityEngine.Network.Instantiate(explosion, this.transform.position, this.transform.rotation, 0);
		UnityEngine.Network.Destroy(((UnityEngine.Component)this).gameObject);
		UnityEngine.Network.RemoveRPCs(this.networkView.owner, NetX.lfoGroup);
	}

	public void SpawnLFO()
	{
	}

	/// <summary>
	/// Hands the LFO to a new pilot without resetting integrity or invincibility, unlike UseLFO.
	/// The owner re-enters car mode, health comes from the remaining integrity, and input comes
	/// back at once; a remote copy only enables network syncing.
	/// </summary>
	public void Reuse(UnityEngine.Transform newUser)
	{
		userTransform = newUser;
		networkLFO.userTransform = userTransform;
		if (this.networkView.isMine)
		{
			this.enabled = true;
			((UnityEngine.Component)dIndicator).gameObject.SetActiveRecursively(true);
			networkLFO.ReuseLFO();
		}
		else
		{
			networkLFO.enabled = true;
			return;
		}
		PlayerInfos.DisableInput();
		orbitCam.SetActiveRecursively(true);
		levelInd.SetActiveRecursively(true);
		orbitCam.camera.depth = 1;
		GameSetup.ChangeCam(orbitCam.transform);
		this.CarMode();
		networkLFO.enabled = true;
		networkLFO.SpawnLFO();
		PlayerInfos.UseLFO(true);
		PlayerInfos.currentHealth = ((int)integrity);
		UnityEngine.Screen.lockCursor = true;
		PlayerInfos.EnableInput();
	}

	public void UseLFO()
	{
		if (this.networkView.isMine)
		{
			this.enabled = true;
			((UnityEngine.Component)dIndicator).gameObject.SetActiveRecursively(true);
			isInvincible = true;
			networkLFO.userTransform = userTransform;
			PlayerInfos.UseLFO(true);
			PlayerInfos.ResetWeight();
			// Integrity is rebuilt from the loadout. For example, baseInteg 100 and armorVal 3
			// give 130, which also becomes current and maximum health.
			integrity = ((PlayerInfos.baseInteg + PlayerInfos.armorVal * 10));
			PlayerInfos.currentHealth = ((int)integrity);
			PlayerInfos.currentMaxHealth = ((int)integrity);
			PlayerInfos.myLFO = this;
		}
		else
		{
			// Remote copies only sync over the network; weapons stay off and GameSetup receives
			// the transform.
			networkLFO.enabled = true;
			lfoWeapons.enabled = false;
			GameSetup.AddLFO(this.transform);
			return;
		}
		// Input stays off here. FinishLaunch turns it back on, clears the isInvincible set above,
		// and switches to flight 1.5 s later.
		PlayerInfos.DisableInput();
		orbitCam.SetActiveRecursively(true);
		levelInd.SetActiveRecursively(true);
		orbitCam.camera.depth = 1;
		GameSetup.ChangeCam(orbitCam.transform);
		this.CarMode();
		networkLFO.enabled = true;
		networkLFO.SpawnLFO();
		UnityEngine.Screen.lockCursor = true;
	}

	public IEnumerator FinishLaunch()
	{
		 PlayerInfos.EnableInput();
		 isInvincible = false;
		yield return new UnityEngine.WaitForSeconds(1.5f);
		 this.FlightMode();
	}

	public void DisableLFOScripts()
	{
		lfoRefboard.enabled = false;
		lfoCar.enabled = false;
		lfoWalker.enabled = false;
		networkLFO.enabled = false;
		lfoWeapons.enabled = false;
		((UnityEngine.Component)dIndicator).gameObject.SetActiveRecursively(false);
		// This behaviour is disabled too, so Update and OnGUI stop until UseLFO or Reuse enables
		// it again on the owner.
		this.enabled = false;
	}

	public void CarMode()
	{
		controlState = 2;
		// Car mode removes the board collider and display and turns weapons off; only LFOCar
		// drives.
		networkLFO.DeleteBoardColl();
		networkLFO.BoardDisplay(false);
		lfoWalker.enabled = false;
		lfoRefboard.enabled = false;
		lfoWeapons.enabled = false;
		lfoCar.enabled = true;
		animLFO.AnimationCarState(2);
		capCollider.direction = carAxis;
		capCollider.radius = carRad;
		capCollider.center = carPos;
		capCollider.height = carHeight;
		this.rigidbody.angularDrag = 2;
		// Centre of mass one unit lower, and angular drag 2 instead of 5 as in the other modes.
		// The inertia tensor is set to the same value in every mode.
		this.rigidbody.centerOfMass = new UnityEngine.Vector3(0, - 1, 0);
		this.rigidbody.inertiaTensor = new UnityEngine.Vector3(56941, 56941, 56941);
	}

	public void FlightMode()
	{
		controlState = 3;
		// Flight adds the board collider and display and runs LFORefboard together with weapons.
		networkLFO.AddBoardColl();
		networkLFO.BoardDisplay(true);
		lfoWalker.enabled = false;
		lfoCar.enabled = false;
		lfoWeapons.enabled = true;
		lfoRefboard.enabled = true;
		animLFO.AnimationCarState(3);
		capCollider.direction = flightAxis;
		capCollider.radius = flightRad;
		capCollider.center = flightPos;
		capCollider.height = flightHeight;
		this.rigidbody.angularDrag = 5;
		this.rigidbody.centerOfMass = new UnityEngine.Vector3(0, 0, 0);
		this.rigidbody.inertiaTensor = new UnityEngine.Vector3(56941, 56941, 56941);
	}

	public void WalkMode()
	{
		// Walk uses the flight capsule and rigidbody settings without the board, running LFOWalker
		// with weapons.
		controlState = 1;
		networkLFO.DeleteBoardColl();
		networkLFO.BoardDisplay(false);
		lfoCar.enabled = false;
		lfoRefboard.enabled = false;
		lfoWeapons.enabled = true;
		lfoWalker.enabled = true;
		animLFO.AnimationCarState(1);
		capCollider.direction = flightAxis;
		capCollider.radius = flightRad;
		capCollider.center = flightPos;
		capCollider.height = flightHeight;
		this.rigidbody.angularDrag = 5;
		this.rigidbody.centerOfMass = new UnityEngine.Vector3(0, 0, 0);
		this.rigidbody.inertiaTensor = new UnityEngine.Vector3(56941, 56941, 56941);
	}

	public void ActivateLFO()
	{
	}

	public void DeactivateLFO()
	{
	}

	public int ControlState()
	{
		return controlState;
	}

    public void ApplyDamage(Damage msg)
	{
		// Routing depends on whether the hit came from the local player and whether this copy is
		// owned here. The local player's hits on their own LFO are ignored. A hit seen on a remote
		// copy, from anyone, goes to the owner by RPC, packed into a Quaternion by ToQuat, with
		// the position passed separately when it is nonzero. Only the owner, hit by someone else,
		// reaches the last branch.
		if (msg.pId == PlayerInfos.playerIdentity && this.networkView.isMine)
		{
		}
		else if (msg.pId != PlayerInfos.playerIdentity && !this.networkView.isMine)
		{
			if (msg.pos == UnityEngine.Vector3.zero)
			{
				this.networkView.RPC("ApplyNetworkDamage", this.networkView.owner, msg.ToQuat());
			}
			else
			{
				this.networkView.RPC("ApplyNetworkPosDamage", this.networkView.owner, msg.ToQuat(), msg.pos);
			}
		}
		else if (msg.pId == PlayerInfos.playerIdentity && !this.networkView.isMine)
		{
			if (msg.pos == UnityEngine.Vector3.zero)
			{
				this.networkView.RPC("ApplyNetworkDamage", this.networkView.owner, msg.ToQuat());
			}
			else
			{
				this.networkView.RPC("ApplyNetworkPosDamage", this.networkView.owner, msg.ToQuat(), msg.pos);
			}
		}
		else
		{
			if (!this.networkView.isMine)
			{
				return;
			}
			// Hits from the same team are dropped unless the game mode allows team damage.
			if (msg.team == PlayerInfos.playerTeam && !GameModeManager.teamDamage)
			{
				return;
			}
			if (isInvincible)
			{
				return;
			}
			lastType = msg.wId;
			integrity -= msg.amount;
			// Zero position means no direction: no indicator is shown and lastHitPos keeps the
			// previous hit.
			if (msg.pos != UnityEngine.Vector3.zero)
			{
				UnityEngine.Debug.DrawLine(this.transform.position, msg.pos, UnityEngine.Color.yellow);
				dIndicator.DamagePos(msg.pos);
				lastHitPos = msg.pos;
			}
			// Integrity at or below zero is clamped to 0; the first such hit destroys the LFO and
			// credits the kill to msg.pId.
			if (!(integrity > 0))
			{
				integrity = 0;
				if (!isDieing)
				{
					isDieing = true;
					this.DestroyLFO();
					scoreBoard.SendKill(msg.pId, PlayerInfos.playerIdentity);
				}
			}
            // Keeps a fraction from showing as 0: integrity 0.4 would cast to 0, so health reads 1
            // while the LFO still lives.
            if (integrity > 0 && integrity < 1)
            {
                PlayerInfos.currentHealth = 1;
            }
            else
            {
                PlayerInfos.currentHealth = ((int)integrity);
            }
		}
	}

	[UnityEngine.RPC]
	public void ApplyNetworkDamage(UnityEngine.Quaternion msg)
	{
		 // Rebuilds the Damage on the owner and passes it to ApplyDamage, where isMine is now
		 // true.
		 this.ApplyDamage(new Damage(msg));
	}

	[UnityEngine.RPC]
	public void ApplyNetworkPosDamage(UnityEngine.Quaternion msg, UnityEngine.Vector3 msgPos)
	{
		 this.ApplyDamage(new Damage(msg, msgPos));
	}

	public void ApplyDamage(int amount)
	{
		print("recieved damage for " + amount);
	}

	public void CanDamage(bool state)
	{
		// state true allows damage; false makes the LFO invincible.
		isInvincible = !(state);
	}

	public void TraparDamage()
	{
		// A zero position, so this never moves the damage indicator or lastHitPos.
		this.ApplyDamage(new Damage(1000f, - 1f, - 1, UnityEngine.Vector3.zero));
	}

	public void SeventhSwell(bool state)
	{
		// While state is true the LFO is invincible and every movement and weapon script is off.
		// Clearing it always enters flight, whatever mode came before.
		isInvincible = state;
		if (state)
		{
			lfoRefboard.enabled = false;
			lfoCar.enabled = false;
			lfoWalker.enabled = false;
			lfoWeapons.enabled = false;
			networkLFO.DeleteBoardColl();
			networkLFO.BoardDisplay(false);
			animLFO.AnimationCarState(1);
		}
		else
		{
			this.FlightMode();
		}
	}

	public void DisableMovement(bool state)
	{
		// Unlike SeventhSwell, this changes neither invincibility nor the board. Releasing it
		// likewise always enters flight.
		if (state)
		{
			lfoRefboard.enabled = false;
			lfoCar.enabled = false;
			lfoWalker.enabled = false;
			lfoWeapons.enabled = false;
			animLFO.HoldLook(true);
		}
		else
		{
			this.FlightMode();
			animLFO.HoldLook(false);
		}
	}

	public void SetVehicleModel(UnityEngine.Transform newVeh)
	{
		veh = newVeh;
		// vehObj is the object holding the first SkinnedMeshRenderer under the model; BurnLFO
		// reads that renderer's bounds.
		vehObj = ((UnityEngine.GameObject)RuntimeServices.Coerce(RuntimeServices.GetProperty(veh.GetComponentInChildren<UnityEngine.SkinnedMeshRenderer>(), "gameObject"), typeof(UnityEngine.GameObject)));
	}

	public void BeenLocked()
	{
		// Only the owner's HUD reacts; remote copies ignore the call.
		if (this.networkView.isMine)
		{
			lfoHud.BeenLocked();
		}
	}

	public virtual void Main()
	{
	}
}
