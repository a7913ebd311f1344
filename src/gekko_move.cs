/*
 * Moving target that drives backward and turns on every peer, with the server sending its pose to
 * the others every 0.2 s. Damage is routed to the network owner, which subtracts it from 2000 hp
 * and, at 0 or below, spawns the explosion and destroys the object across the network.
 */
using System;
using UnityEngine;

[Serializable]
public class gekko_move : MonoBehaviour
{
	public float forwardSpeed = 95;
	public float turnSpeed = 1;
	int hp = 2000;

	public GameObject explode;

	float updateTimer;

	public void Update()
	{
		transform.Translate (-Vector3.forward*forwardSpeed*Time.deltaTime);
		transform.Rotate (Vector3.up*turnSpeed*Time.deltaTime);

		if (Network.isServer && Time.time-updateTimer>=.2f) 
		{
			networkView.RPC ("NetworkPositions", RPCMode.Others, transform.position, transform.rotation);
			updateTimer = Time.time;
		}
	}

	[RPC]public void NetworkPositions(Vector3 statePos, Quaternion stateRot)
	{
		// Each update closes a tenth of the gap to the server pose, softening corrections.
		transform.position = Vector3.Lerp (transform.position, statePos, .1f);
		transform.rotation = Quaternion.Lerp (transform.rotation, stateRot, .1f);
	}

	// Senders pass a Damage; it goes on in the packed form the RPC carries.
	public void ApplyDamage(Damage msg)
	{
		ApplyDamage(msg.ToVector3());
	}

	[RPC]
	public void ApplyDamage(Vector3 message)
	{
		Debug.Log ("Should apply damage to gekko go");
		
		// The owner applies the amount truncated to int, so 12.9 deals 12; any other peer forwards
		// the packed message to the owner.
		if (networkView.isMine) InternalDamage((int)message.x, message.y);
		else networkView.RPC ("ApplyDamage", networkView.owner, message);
	}
	
	public void InternalDamage(int damage, float projectile_spawner)
	{
		hp -= damage;
		
		Debug.Log ("Gekko health: "+hp);
		
		if (hp <= 0) 
		{
			Instantiate(explode, transform.position, transform.rotation);

			Network.Destroy (gameObject);
		} 
	}

	public void Main(){}
}
