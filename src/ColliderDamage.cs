/*
 * Repeated area blast: on the network owner, Explode runs every second from one second after
 * start, pushing and damaging each rigidbody that has a collider within explosionRadius. On other
 * peers canDamage stays false, so scheduled or RPC-triggered Explode calls return at once.
 */
using System;
using UnityEngine;

[Serializable]
public class colliderDamage : MonoBehaviour
{
	public int maxDamage = 100;
	public float explosionRadius = 5;
	public float explosionPower = 20000;
	public float playerSpawner = -5;

	bool canDamage = false;
	
	public void Start()
	{
		if (networkView.isMine) 
		{
			InvokeRepeating("Explode", 1, 1);
			canDamage = true;
		}
	}

	public void Explode()
	{
		if (!canDamage) return;

		Vector3 explodePos = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explodePos, explosionRadius);
		// A body with several colliders is pushed and damaged once.
		System.Collections.Generic.List<Rigidbody> hitBodies = new System.Collections.Generic.List<Rigidbody>();

		foreach (Collider hit in colliders) 
		{
			if(!hit) continue;
			if(hit.rigidbody && !hitBodies.Contains(hit.rigidbody))
			{
				hitBodies.Add(hit.rigidbody);
				hit.rigidbody.AddExplosionForce(explosionPower, explodePos, explosionRadius, 3);
				
				Vector3 closestPoint = hit.rigidbody.ClosestPointOnBounds(explodePos);
				float distance = Vector3.Distance(closestPoint, explodePos);
				// Damage falls off linearly from the nearest bounds point: with radius 5 and
				// maxDamage 100, a body 2.5 away takes 50 and one 5 or more away takes 0.
				float hitSubtract = 1 - Mathf.Clamp01(distance/explosionRadius);
				
				hitSubtract *= maxDamage;
				
				Damage dmg = new Damage(hitSubtract, PlayerInfos.playerIdentity, PlayerInfos.playerTeam, explodePos);
				hit.rigidbody.SendMessageUpwards("ApplyDamage", dmg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void OnTriggerEnter()
	{
		// A trigger entry starts the repeating blasts only when none are scheduled, so repeated
		// entries do not stack extra blasts.
		if (!IsInvoking ("Explode"))
			InvokeRepeating ("Explode", 1, 1);
	}

	[RPC]
	public void SetNetworkVars(float spawner)
	{
		// The RPC stores the spawner value, then fires one blast at once on top of any scheduled
		// ones.
		playerSpawner = spawner;
		
		Explode ();
	}

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere (transform.position, explosionRadius);
	}

	public void Main(){}
}
