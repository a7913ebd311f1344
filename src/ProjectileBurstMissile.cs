/*
 * Drives a homing missile that, when it dies, splits into ProjectileBurstBurst fragments fanned
 * around its axis. On the owner, SetVals starts a 3 s fuse and sends the target's view ID to
 * peers, where NetAwake and FindId resolve it. Kill can be reached through the fuse, by coming
 * within 95 units of the target, by a collision, or through SuperKill. It runs once: it tells
 * peers to burst at the same pose through NetBurst, bursts locally, and removes the missile 0.25 s
 * later. Thrust rises from 1 to 35 after 0.25 s, and collisions count only from then on. The
 * missile registers with GameSetup in Awake and is removed from it on disable.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class ProjectileBurstMissile : ProjectileFollow
{
	public Texture missileTex;
	public Transform missileExplode;
	private NetworkView netView;
	private ConstantForce conForce;
	private bool canTrigger = false;
	private float damageAmount = 20;
	public float playerSpawner = -7;
	public ProjectileBurstBurst[] bursts;
	public ProjectileBurstBurst center;
	private bool isKilling = false;
	public void Awake ()
	{
		conForce = (ConstantForce)GetComponent (typeof(ConstantForce));
		// Starts with a weak forward thrust of 1 until ActivateThrust.
		Vector3 force = conForce.relativeForce; force.z = 1;
		conForce.relativeForce = force;
		netView = networkView;
		GameSetup.AddMissile (transform);
	}
	public void Start ()
	{
		Invoke ("ActivateThrust", 0.25F);
		// Non-owner copies remove themselves locally after 4 s.
		if (!netView.isMine)
			Destroy (gameObject, 4);
	}
	public void SetVals ()
	{
		netView = networkView;
		
		if (netView.isMine) {
			StartCoroutine (DelayKill ());
			if (targetTransform) {
				// If the target has no NetworkView, reading viewID throws, and the ID falls back
				// to unassigned.
				try {
					NetworkView tNetView = targetTransform.networkView;
					targetNetId = tNetView.viewID;
				}
				catch (Exception) {
					targetNetId = NetworkViewID.unassigned;
				}
			}
			netView.RPC ("NetAwake", RPCMode.Others, new object[]{targetNetId});
		}
	}
	public IEnumerator DelayKill ()
	{
		yield return new WaitForSeconds(3);
		StartCoroutine (Kill ());
	}
	public override void SuperKill ()
	{
		StartCoroutine (Kill ());
	}
	public IEnumerator Kill ()
	{
		// isKilling makes repeat calls do nothing. On a non-owner the flag is set but nothing else
		// happens.
		if (!isKilling) {
			isKilling = true;
			if (netView.isMine) {
				// Faces the target first, so the fan of fragments opens toward it.
				if(targetTransform)
					transform.LookAt(targetTransform);
				netView.RPC ("NetBurst", RPCMode.Others, new object[]{transform.position, transform.rotation});
				Burst ();
				yield return new WaitForSeconds(0.25F);
				Network.Destroy (gameObject);
				Network.RemoveRPCs (networkView.owner, NetX.projGroup);
			}
		}
	}
	public void Burst ()
	{
		float bLength = bursts.Length;
		for (var i = 0; i < bursts.Length; i++) {
			bursts [i].trans.parent = null;
			bursts [i].enabled = true;
			bursts [i].trail.enabled = true;
			bursts [i].isMine = true;
			// bLength is a float, so i / bLength is not integer division. With four fragments, the
			// angles are 0, 90, 180 and 270 degrees.
			float aDeg = i / bLength * 360;
			bursts [i].trans.Rotate (new Vector3 (aDeg, 90, 0));
		}
		center.trans.parent = null;
		// The centre fragment keeps the missile's heading, with no extra rotation.
		center.isMine = true;
		center.enabled = true;
		center.trail.enabled = true;
	}
	
	[RPC]
	public void NetBurst (Vector3 pos, Quaternion rot)
	{
		// Mirrors Burst at the sender's position and rotation, but leaves isMine false. These
		// copies therefore do not explode from their own trigger contacts.
		float bLength = bursts.Length;
		for (var i = 0; i < bursts.Length; i++) {
			bursts [i].trans.parent = null;
			bursts [i].trans.position = pos;
			bursts [i].trans.rotation = rot;
			bursts [i].enabled = true;
			bursts [i].trail.enabled = true;
			float aDeg = i / bLength * 360;
			bursts [i].trans.Rotate (new Vector3 (aDeg, 90, 0));
		}
		center.trans.parent = null;
		center.trans.position = pos;
		center.trans.rotation = rot;
		center.enabled = true;
		center.trail.enabled = true;
	}
	
	[RPC]
	public void NetAwake (NetworkViewID targetId)
	{
		targetNetId = targetId;
		FindId ();
	}
	public void FindId ()
	{
		// NetworkView.Find is only tried with an assigned ID; a target already destroyed here
		// leaves targetTransform as it was.
		if (targetNetId != NetworkViewID.unassigned && NetworkView.Find (targetNetId))
			targetTransform = NetworkView.Find (targetNetId).transform;
	}
	public void Update ()
	{
		// Steers toward the target whenever one is set; Straight does nothing, so the missile then
		// keeps its heading.
		if (netView.isMine) {
			if (targetTransform)
				Follow ();
			else
				Straight ();
		} else {
			if (targetTransform)
				Follow ();
			else
				Straight ();
		}
	}
	public void Follow ()
	{
		Quaternion targetQuat = Quaternion.LookRotation (targetTransform.position - transform.position, transform.up);
		// The blend factor is frame time times 30, for example 0.5 per frame at 60 fps.
		transform.rotation = Quaternion.Lerp (transform.rotation, targetQuat, Time.deltaTime * 30);
		// Notifies the target each frame that it is locked on.
		targetTransform.SendMessage ("BeenLocked", SendMessageOptions.DontRequireReceiver);
		float distance = Vector3.Distance (transform.position, targetTransform.position);
		if (distance < 95) {
			StartCoroutine (Kill ());
		}
	}
	public void Straight ()
	{
	}
	public void ActivateThrust ()
	{
		int thrust = 35;
		Vector3 force = conForce.relativeForce; force.z = thrust;
		conForce.relativeForce = force;
		((TrailRenderer)GetComponent (typeof(TrailRenderer))).enabled = true;
		canTrigger = true;
		audio.Play ();
	}

	public void OnGUI ()
	{
		if (!PlayerInfos.IsLFO ())
			return;
		Vector3 screenPos = GameSetup.currentPlayerCamera.WorldToScreenPoint (transform.position);
		// Draws the marker only when the missile is 50 to 2000 units in front of the camera; z is
		// the depth in front of the camera.
		if (screenPos.z < 50 || screenPos.z > 2000)
			return;
		screenPos = EGUI.ScreenToGUI (screenPos);
		Vector2 pos = new Vector2 (screenPos.x, screenPos.y);
		// The icon is offset by 9 and 22 pixels from the projected point.
		GUI.Label (new Rect (pos.x - 9, pos.y - 22, missileTex.width, missileTex.height), missileTex);
	}
	public void OnTriggerEnter(Collider other)
	{
		if (!netView.isMine)
		return;
			
		string hitName = other.gameObject.name;
		// Flying into a "cloud" drops the target without exploding.
		if (hitName == "cloud") {
			targetTransform = null;
			return;
		}
		// While homing, other contacts are ignored; Follow's distance check handles detonation.
		if (targetTransform)
			return;
			
		if (X3d.CheckCol (other.gameObject))
			return;
		// canTrigger stays false until ActivateThrust, so early contacts just after launch are
		// ignored.
		if (hitName != "Bounds" && canTrigger) {
			StartCoroutine (Kill ());
			if (DebugConsole.debugMode)
				DebugConsole.Message ("burst missile exploding due to collision");
		}	
	}
	public void OnDisable ()
	{
		// Pairs with the GameSetup.AddMissile call in Awake.
		GameSetup.RemoveMissile (transform, 0f);
	}
}
