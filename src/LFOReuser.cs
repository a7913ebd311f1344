/*
 * Lets the owning client re-enter this vehicle with the Use button: Useable attaches a
 * StoreActivator, whose user is then reparented one unit above the vehicle and switched to
 * enclosed-vehicle movement.
 */
using System;
using UnityEngine;

[Serializable]
public class LFOReuser : MonoBehaviour
{
	public LFOController lfoScript;
	public StoreActivator storeActivator;

	public LFOReuser()
	{
	}

	public virtual void Update()
	{
		if (Input.GetButtonDown("Use") && networkView.isMine && PlayerInfos.AllowStore())
		{
			Transform playerTransform = storeActivator.user.transform.root;
			lfoScript.Reuse(playerTransform);
			playerTransform.parent = transform;
			playerTransform.localPosition = Vector3.zero + new Vector3(0f, 1f, 0f);
			X3d.ResetLocalRotation(playerTransform);
			((PlayerMovement)playerTransform.GetComponent(typeof(PlayerMovement))).UseEnclosedVehicle();
			// Disabling this script and removing the activator make the swap one-shot until
			// Useable runs again.
			enabled = false;
			Destroy(storeActivator);
		}
	}

	public virtual void Useable()
	{
		storeActivator = (StoreActivator)gameObject.AddComponent(typeof(StoreActivator));
		storeActivator.storeScript = this;
	}
}
