/*
 * Base for networked homing projectiles. Damage or a RecDest request ends the projectile through
 * SuperKill on its owner, while a non-owner forwards the request to the owner by RPC. Subclasses
 * supply SuperKill.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileFollow : MonoBehaviour
{
	public Transform targetTransform;
	public NetworkViewID targetNetId = NetworkViewID.unassigned;
	
	public void NetDestroy ()
	{
		networkView.RPC ("RecDest", networkView.owner);
	}
	public void NetMisDestroy ()
	{
		networkView.RPC ("RecDest", networkView.owner);
	}
	
	[RPC]
	public void RecDest ()
	{
		// A server that does not own the projectile relays the request to the owner instead of
		// acting on it.
		if (!networkView.isMine && Network.isServer)
			networkView.RPC ("RecDest", networkView.owner);
		else
			SuperKill ();
	}
	
	public virtual void SuperKill ()
	{
	}
	
	public void ApplyDamage (Damage discard)
	{
		if (networkView.isMine)
			SuperKill ();
		else
			NetDestroy ();
	}

	public virtual void Main()
	{
	}
}
