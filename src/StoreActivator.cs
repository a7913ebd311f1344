/*
 * Turns storeScript on while a locally owned networked object is inside this trigger or touching
 * this collider, and off when it leaves. Collisions are routed into the trigger handlers, so both
 * kinds of contact behave the same.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class StoreActivator : MonoBehaviour
{
	private bool inUse = false;
	public Collider user = null;
	private float useTimer;
	private bool colliderIsMine = false;
	
	public MonoBehaviour storeScript;
	
	void Awake()
	{
		// The store starts disabled until a qualifying object enters.
		if(storeScript) storeScript.enabled = false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		var netHolder = other.transform.root.networkView;
		// Colliders with no networkView on their root are ignored.
		if(!netHolder) return;
		
		// The store permission is checked only on entry; leaving disables the store whether or not
		// it was allowed.
		if(netHolder.isMine && PlayerInfos.AllowStore())
		{
			colliderIsMine = true;
			user = other;
			if(DebugConsole.debugMode) DebugConsole.Message("Something of mine entered a store");
			
			storeScript.enabled = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		var netHolder = other.transform.root.networkView;
		if(!netHolder) return;
		if(netHolder.isMine)
		{
			user = null;
			inUse = false;
			colliderIsMine = false;
			if(DebugConsole.debugMode) DebugConsole.Message("Something of mine exited a store");
			
			storeScript.enabled = false;
		}
	}
	
		void OnCollisionEnter(Collision other)
	{
		// Passes the collision's collider through the trigger path.
		OnTriggerEnter((Collider)RuntimeServices.Coerce(other.collider, typeof(Collider)));
	}
	
	void OnCollisionExit(Collision other)
	{
		OnTriggerExit((Collider)RuntimeServices.Coerce(other.collider, typeof(Collider)));
	}
}
