/*
 * Moves a carrier holding a rigidbody child from startLaunch to endLaunch and then throws the
 * child forward. Fire pins the child, makes it kinematic and places the carrier at startLaunch.
 * CheckRamp retries ramp.Open every half second until it succeeds, and waits ramp.moveTime first
 * if canDo is false. DelayFire then runs Update for fireTime seconds, after which InvDisable
 * detaches the child at 80 units per second along forward.
 */
using UnityEngine;

public class LaunchRamp : MonoBehaviour
{
	public Transform trans;
	public Transform launchee;
	public Vector3 startPos;

	public Transform endLaunch;
	public Transform startLaunch;

	public GekkoRamp ramp;
	private bool isFiring = false;

	private float startTime;
	public float fireTime = 3.0f;

	public void Awake()
	{
		trans = transform;
		startPos = trans.localPosition;
		
		// It stays disabled so that Update runs only between DelayFire and InvDisable.
		enabled = false;
	}

	public void Fire()
	{
		DebugConsole.Message("Attempting to open ramp");
		launchee = trans.GetComponentInChildren<Rigidbody>().transform;
		launchee.rigidbody.isKinematic = true;
		launchee.localPosition = Vector3.zero;
		
		trans.position = startLaunch.position;
		
		CheckRamp();
	}

	public void CheckRamp()
	{
		if (!ramp.Open())
		{
			DebugConsole.Message("Ramp couldn't be opened. checking again");
			Invoke("CheckRamp", 0.5f);
		}
		else if (ramp.canDo)
			DelayFire();
		else
			Invoke("DelayFire", ramp.moveTime);
	}

	public void DelayFire()
	{
		enabled = true;
		startTime = Time.time;
		Invoke("InvDisable", fireTime);
	}

	public void InvDisable()
	{
		launchee.rigidbody.isKinematic = false;
		launchee.rigidbody.velocity = trans.forward * 80;
		launchee.SendMessage("FinishLaunch");
		trans.DetachChildren();
		enabled = false;
	}

	public void Update()
	{
		// The fraction runs from 0 to 1 over fireTime. With fireTime 3, the point 1.5 s in gives
		// 0.5.
		trans.position = Mathfx.Vec3Cube(startLaunch.position, endLaunch.position, (Time.time - startTime) / fireTime);
		launchee.localPosition = Vector3.zero;
	}
}
