/*
 * Walks a rigidbody from steer and pitch input: each physics step halves horizontal velocity and,
 * when there is input and the screen lock allows, faces the body along the input relative to the
 * camera's heading and adds a fixed velocity change.
 */
using System;
using UnityEngine;

[Serializable]
public class LFOWalker : MonoBehaviour
{
	public Transform cam;
	private Rigidbody body;
	private Transform trans;
	private Vector3 moveDirection;
	public float speed;
	private Quaternion oldrot;
	private bool isJumping;
	private bool canWalk;
	private PlayerInfos playerInfos;

	public LFOWalker()
	{
		moveDirection = Vector3.zero;
		speed = 20f;
		isJumping = false;
		canWalk = true;
	}

	public virtual void Awake()
	{
		body = rigidbody;
		trans = transform;
		playerInfos = PlayerInfos.thisScript;
	}

	// Standing still holds the heading the walker had when walk mode began.
	public virtual void OnEnable()
	{
		oldrot = transform.rotation;
	}

	public virtual void FixedUpdate()
	{
		body.drag = 0f;
		this.WalkMove();
	}

	public virtual void WalkMove()
	{
		moveDirection = Vector3.zero;
		moveDirection = new Vector3(PlayerInfos.steer, 0f, PlayerInfos.pitch);
		// Normalising makes diagonal input as fast as straight input.
		moveDirection.Normalize();
		moveDirection *= speed;
		Vector3 velocity = body.velocity;
		// Halving before the push of 20 makes speed settle at 40, where halving then adding 20
		// leaves it unchanged.
		velocity.x = velocity.x / 2f;
		body.velocity = velocity;
		velocity = body.velocity;
		velocity.z = velocity.z / 2f;
		body.velocity = velocity;
		if (!Mathf.Approximately(moveDirection.sqrMagnitude, 0f) && canWalk && playerInfos.ScreenLock())
		{
			// The camera is detached during the turn and its parent restored after, so the
			// rotation cannot carry it.
			Transform parent = cam.parent;
			cam.parent = null;
			// Only the camera's yaw is kept, so input is read relative to its horizontal heading.
			trans.rotation = Quaternion.identity;
			Vector3 eulerAngles = trans.eulerAngles;
			eulerAngles.y = cam.eulerAngles.y;
			trans.eulerAngles = eulerAngles;
			Vector3 point = moveDirection;
			moveDirection = trans.TransformDirection(moveDirection);
			point = trans.TransformPoint(point);
			Vector3 dest = point - trans.position;
			Quaternion rotation = Quaternion.LookRotation(dest);
			trans.rotation = rotation;
			cam.parent = parent;
			body.AddForce(moveDirection, ForceMode.VelocityChange);
			oldrot = trans.rotation;
		}
		else
			trans.rotation = oldrot;
	}
}
