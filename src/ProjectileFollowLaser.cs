/*
 * Drives a networked laser bolt that flies straight at transSpeed, or at the slower fTransSpeed
 * while it has a target it turns toward. Its contact damage fades to zero over two seconds after a
 * 2 s delay. The owner sends the target's view ID to peers through SetVals and NetAwake, and
 * FindId resolves it there. The owner removes the bolt network-wide at 4 s, and every copy also
 * destroys itself locally at 4.5 s. Within 50 units of its target, the bolt asks the target to
 * destroy itself through NetMisDestroy.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileFollowLaser : MonoBehaviour
{
	public float pId = -6;
	public float damage;
	public NetworkViewID targetNetId = NetworkViewID.unassigned;
	public Transform targetTransform;
	private float origiDam;	
	private NetworkView netView;
	private TrailRenderer trailRender;
	private BoxCollider coll;
	private Transform trans;
	public Color startCol;
	private float startTime;
	private float trailTime;
	public float transSpeed = 750;
	public float fTransSpeed = 125;
	public float fLerp = 7;
	public bool keepCol = true;
	public void Awake ()
	{
		trailRender = (TrailRenderer)GetComponent (typeof(TrailRenderer));
		coll = (BoxCollider)GetComponent (typeof(BoxCollider));
		trans = transform;
		netView = networkView;
	}
	public void Start ()
	{
		if (networkView.isMine)
			Invoke ("Kill", 4);
		Destroy (gameObject, 4.5f);
		// trailTime marks the 4 s end of life, not the start time.
		trailTime = Time.time + 4;
			
		origiDam = damage;
		Invoke ("StartFade", 2);
	}
	public void SetVals ()
	{
		if (netView.isMine) {
			if (targetTransform) {
				try {
					NetworkView tNetView = targetTransform.networkView;
					targetNetId = tNetView.viewID;
				}
				catch (System.Exception) {
					targetNetId = NetworkViewID.unassigned;
				}
			}
			netView.RPC ("NetAwake", RPCMode.Others, new object[]{targetNetId});
		}
	}
	[RPC]
	public void NetAwake (NetworkViewID targetId)
	{
		targetNetId = targetId;
		FindId ();
	}
	public void FindId ()
	{
		if (targetNetId != NetworkViewID.unassigned && NetworkView.Find (targetNetId))
			targetTransform = NetworkView.Find (targetNetId).transform;
	}
	public void Kill ()
	{
		Network.Destroy (gameObject);
		Network.RemoveRPCs (networkView.owner, NetX.projGroup);
	}
	
	public void StartFade ()
	{
		keepCol = false;
	}
	
	public void Update ()
	{
		// The trail length is the time left until 4 s: 1 s in, it is 3 s long, shrinking toward 0.
		trailRender.time = trailTime - Time.time;
		// This is the same fade as the beam. startTime follows the clock until StartFade at 2 s,
		// and damage then reaches 0 two seconds later.
		if (keepCol)
			startTime = Time.time;
		damage = Mathf.Lerp(origiDam, 0, (Time.time - startTime) / 2);
	}
	
	public void FixedUpdate ()
	{
		if (targetTransform)
			trans.Translate (Vector3.forward * fTransSpeed * Time.deltaTime);
		else
			trans.Translate (Vector3.forward * transSpeed * Time.deltaTime);
	}
	
	public void LateUpdate ()
	{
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
		// With the default fLerp of 7, the bolt turns about 12% of the way per frame at 60 fps.
		transform.rotation = Quaternion.Lerp (transform.rotation, targetQuat, Time.deltaTime * fLerp);
		float distance = Vector3.Distance (transform.position, targetTransform.position);
		if (distance < 50) {
			// Sent every frame while within 50 units. A ProjectileFollow target routes it to its
			// owner through RecDest.
			targetTransform.SendMessage ("NetMisDestroy", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void Straight ()
	{
	}
	public void OnTriggerStay(Collider other)
	{
		if (!networkView.isMine)
		return;
		
		if (X3d.CheckCol (other.gameObject))
			return;
			
		// Damage is scaled by frame time times 20 and records the bolt's current position as its
		// source.
		if (other.gameObject.name != "Bounds")
			other.SendMessageUpwards ("ApplyDamage", new Damage (damage * Time.deltaTime * 20, pId, PlayerInfos.playerTeam, -7, trans.position), SendMessageOptions.DontRequireReceiver);
	}
}
