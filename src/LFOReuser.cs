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

	/// <summary>
	/// Parents the user's root under this vehicle, 1 unit up with rotation reset. This script is
	/// then disabled and its activator removed, so the Use handler fires only once.
	/// </summary>
	public virtual void Update()
	{
		if (Input.GetButtonDown("Use") && networkView.isMine && PlayerInfos.AllowStore())
		{
			Transform transform = storeActivator.user.transform.root;
			lfoScript.Reuse(transform);
			transform.parent = base.transform;
			transform.localPosition = Vector3.zero + new Vector3(0f, 1f, 0f);
			X3d.ResetLocalRotation(transform);
			((PlayerMovement)transform.GetComponent(typeof(PlayerMovement))).UseEnclosedVehicle();
			enabled = false;
			Destroy(storeActivator);
		}
	}

	/// <summary>
	/// Adds a fresh StoreActivator wired back to this script, so the vehicle can be re-entered
	/// again.
	/// </summary>
	public virtual void Useable()
	{
		storeActivator = (StoreActivator)gameObject.AddComponent(typeof(StoreActivator));
		storeActivator.storeScript = this;
	}
}
