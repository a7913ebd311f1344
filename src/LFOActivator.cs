/*
 * A rotating shop display of a vehicle: Start plays its "ragdoll" animation and puts it on layer
 * 17, and Update spins it. The Attach methods mount weapon previews on named bones and record each
 * weapon's weight. ReturnWeight and ReturnSpeed turn those weights and the PlayerInfos boost and
 * armor values into a speed figure. UseLFO replaces the player's networked vehicle with a new
 * lfoPrefab instance at the launch ramp, seats the buyer's root transform in it, copies this
 * display's material colors to it, then destroys the display.
 */
using UnityEngine;

[System.Serializable]
public class LFOActivator : MonoBehaviour {

	public	GameObject lfoPrefab; 
	private Transform playerTransform;
	
	public StoreActivator storeActivator;
	
	public LFOStore lfoStore;
	
	private Animation lfoAnimation;
	
	private CustomColor lfoColor;
	
	private Transform	leftShoulderWeapon;
	private Transform	rightShoulderWeapon;
	private Transform	handheldWeapon;
	
	public	int leftWeight = 0;
	public	int rightWeight = 0;
	public	int handWeight = 0;

	// Use this for initialization
	
	public void Start () {
	
		lfoAnimation = (Animation)GetComponentInChildren(typeof(Animation));
		lfoAnimation.Play("ragdoll");
		
		lfoColor = (CustomColor)GetComponent(typeof(CustomColor));
		
		X3d.SetLayerRecursively (gameObject, 17);
	}
	
	// Update is called once per frame
	public void Update () {
		// Turns 2 degrees per second about the world-up axis, independent of frame rate.
		transform.Rotate (new Vector3 (0, 2, 0) * Time.deltaTime);
	}
	
	
	public void UseLFO()
	{
		// The root is taken so the whole player hierarchy, not just the collider that touched the
		// store, is moved into the vehicle.
		playerTransform = storeActivator.user.transform.root;
	
		// The previous vehicle and its buffered RPCs in the vehicle group are removed before the new
		// one is instantiated, so late joiners do not recreate it but still get the new one.
		if (GameSetup.myLFO)
		{
			Network.Destroy(GameSetup.myLFO);	
			Network.RemoveRPCs(Network.player, NetX.lfoGroup);
		}
		
		GameObject newLFO = (GameObject)Network.Instantiate (lfoPrefab, lfoStore.launchRampSpawn.position, lfoStore.launchRampSpawn.rotation, NetX.lfoGroup);
	
	
		// The player is parented first and placed 1 unit above the vehicle origin; moving the
		// vehicle afterwards carries the seated player with it.
		playerTransform.parent = newLFO.transform;
		playerTransform.localPosition = (Vector3.zero) + new Vector3( 0, 1, 0);
		X3d.ResetLocalRotation(playerTransform);
		
	
		((PlayerMovement)playerTransform.GetComponent(typeof(PlayerMovement))).UseEnclosedVehicle();
		
		
		((LFOController)newLFO.GetComponent(typeof(LFOController))).userTransform = playerTransform;
		// LFOController's Awake already copied the empty userTransform to NetworkLFO.
		((NetworkLFO)newLFO.GetComponent(typeof(NetworkLFO))).userTransform = playerTransform;
		
		
		((CustomColor)newLFO.GetComponent(typeof(CustomColor))).SetNewColors( lfoColor.colorMesh.materials );
		
		// The vehicle is snapped to the ramp spawn's origin and stays parented to it.
		newLFO.transform.parent = lfoStore.launchRampSpawn;
		newLFO.transform.localPosition = Vector3.zero;
		

	
		// Stored so the next UseLFO call can find and destroy this vehicle.
		GameSetup.myLFO = newLFO;
		
		// Unity defers Destroy to the end of the frame, so disabling first stops any further
		// Update on this display meanwhile.
		enabled = false;
		Destroy(gameObject);
	
	}
	
	/// <summary>
	/// Any previous mount is destroyed first, and passing null just clears the slot and sets its
	/// weight to 0.
	/// </summary>
	public void AttachLeftShoulder( GameObject newWeapon )
	{
		if (leftShoulderWeapon)
			Destroy(leftShoulderWeapon.gameObject);
		
		if (newWeapon == null)
		{
			DebugConsole.Message("attaching nothing to left shoulder");
			leftWeight = 0;
			return;
		}

		// The weapon goes under the "uMount_L" bone, is put on the display's layer and scaled up,
		// and its Weapons script is disabled so it stays inert.
		leftShoulderWeapon = X3d.PInstantiate(newWeapon, deepSearch.Find(transform, "uMount_L"));
		X3d.SetLayerRecursively (leftShoulderWeapon.gameObject, 17);
		
		leftShoulderWeapon.localScale = Vector3.one * 10;
		
		
		((Weapons)leftShoulderWeapon.GetComponent(typeof(Weapons))).enabled = false;
		
		leftWeight = (int)((Weapons)leftShoulderWeapon.GetComponent(typeof(Weapons))).weight;
		
	}

	public void AttachRightShoulder( GameObject newWeapon )
	{
		if (rightShoulderWeapon)
			Destroy(rightShoulderWeapon.gameObject);
		
		if (newWeapon == null)
		{
			DebugConsole.Message("attaching nothing to right shoulder");
			rightWeight = 0;
			return;
		}
	

		rightShoulderWeapon = X3d.PInstantiate(newWeapon, deepSearch.Find(transform, "uMount_R"));
		X3d.SetLayerRecursively (rightShoulderWeapon.gameObject, 17);
		
		rightShoulderWeapon.localScale = Vector3.one*10;
		
		((Weapons)rightShoulderWeapon.GetComponent(typeof(Weapons))).enabled = false;
		
		rightWeight = (int)((Weapons)rightShoulderWeapon.GetComponent(typeof(Weapons))).weight;
		
	}
	

	
	public void AttachHandheld( GameObject newWeapon )
	{
		if (handheldWeapon)
			Destroy(handheldWeapon.gameObject);
		
		if (newWeapon == null)
		{
			DebugConsole.Message("attaching nothing to handheld");
			handWeight = 0;
			return;
		}
	
		handheldWeapon = X3d.PInstantiate (newWeapon, deepSearch.Find(transform, "L_Hand"));
		X3d.SetLayerRecursively (handheldWeapon.gameObject, 17);
		
		handheldWeapon.localScale = Vector3.one*3.5f;
		
		((Weapons)handheldWeapon.GetComponent(typeof(Weapons))).enabled = false;
		
		handWeight = (int)((Weapons)handheldWeapon.GetComponent(typeof(Weapons))).weight;
		
	}

	
	/// <summary>
	/// Sums the three mount weights plus twice the boost and armor values, for example
	/// 3+4+5+2*2+3*2 = 22; checked makes an int overflow throw instead of wrapping.
	/// </summary>
	public int ReturnWeight( )
	{
		return checked(handWeight + rightWeight + leftWeight
				+ PlayerInfos.boostTankVal*2 + PlayerInfos.armorVal*2);
	}
	
	/// <summary>
	/// Weight lowers the base and raises the multiplier: with bSpeed 50, weight 20 and lfoWeightMod
	/// 1 it computes (50-13.33)*(2.74+0.1) = 104.13, rounded to 104.
	/// </summary>
	public int ReturnSpeed( float bSpeed )
	{
		return	Mathf.RoundToInt(
							((bSpeed - ReturnWeight() / 1.5f * PlayerInfos.lfoWeightMod))
							* (	2.74f + ReturnWeight() * 0.01f / 2 
								)
						);
	}
	

}
