/*
 * Flies a rigidbody craft in two states: riding the trapar, with lift, forward thrust and heavier
 * damping, or off it, with lighter damping and much larger torque gains. Each frame, Update reads
 * the crouch input through CheckTrapar to pick the state, toggles uprighting, drives the camera
 * and splash effects, and publishes local velocity and remaining boost. Each physics step,
 * FixedUpdate first updates boost through Boost, then applies the state's drag routine, the
 * pilot's torques scaled by yrpCu, boost thrust and, when canSnap is set, the uprighting couple.
 * Input and tuning are read from static PlayerInfos fields.
 */
using System;
using UnityEngine;

[Serializable]
public class LFORefboard : MonoBehaviour
{
	[HideInInspector]
	public Rigidbody body;
	public LFOCam orbitCam;
	protected PlayerInfos inputScript;
	[HideInInspector]
	public LFOController lfoController;
	public AnimationLFO animationController;
	public traparAudio traparAudio;

	public ParticleControl particleController;
	public ThrusterController jets;

	protected float onDrag = 0.06f;

	protected float offDrag = 0.04f;

	/// <summary>
	/// Upward force in the craft's own frame, added every physics step while on the trapar.
	/// </summary>
	protected float traparLift = 50000f;

	protected float baseSpeed = 50f;

	public float lfoSpeed = 50f;

	protected float oldSpeed = 400000f;

	protected float jumpSpeed = 150000000f;

	protected float force = 12500f;

	protected float offset = 5f;

	protected bool isOnTrapar = false;

	protected bool boostBool = false;

	protected float meleeTimer;

	protected int boostSpeed = 0;

	protected int baseBoost = 2000000;

	/// <summary>
	/// Copied into boostSpeed when a boost starts; the Super Boost tech scales it by 1.3, so
	/// 2000000 becomes 2600000.
	/// </summary>
	protected int onBoost = 2000000;

	/// <summary>
	/// Boost fuel: drained at 50 per second while boosting and refilled while below maxBoost, with
	/// the default 300 lasting 6 seconds of boost.
	/// </summary>
	public float availableBoost = 300f;

	public float baseBoostTank = 300f;

	protected float maxBoost = 300f;

	public float yVelocity;

	public float zVelocity;

	protected float boostTimer;

	protected float boostCharger = 15f;

	/// <summary>
	/// Active torque gains, with x scaling yaw, y roll and z pitch; CheckTrapar swaps in yrpOff,
	/// which is 25 times yrpOn.
	/// </summary>
	protected Vector3 yrpCu = new Vector3(500000f, 750000f, 750000f);

	protected Vector3 yrpOn = new Vector3(500000f, 750000f, 750000f);

	protected Vector3 yrpOff = new Vector3(12500000f, 18750000f, 18750000f);

	protected float pitchangle = 0f;

	protected float rollangle = 0f;

	protected float rollangle2 = 0f;

	protected float timeOut = 0f;

	protected bool canSnap = false;

	protected bool wasBoosting = false;

	/// <summary>
	/// Sign of local forward speed, written only while sinking on the trapar; trick-mode thrust
	/// follows it.
	/// </summary>
	public int tforward = 0;

	public LFORefboard()
	{
	}

	public virtual void Awake()
	{
		body = rigidbody;
		lfoController = (LFOController)GetComponent(typeof(LFOController));
		jets = (ThrusterController)GetComponent(typeof(ThrusterController));
		PlayerInfos.isUprighting = canSnap;
		yrpCu = yrpOn;
		// Only the owning client sizes the tank and applies tech upgrades.
		if (networkView.isMine)
		{
			// Each tank upgrade adds 20, so 3 upgrades give 300 + 60 = 360; the checked multiply
			// throws on int overflow.
			PlayerInfos.maxBoost = baseBoostTank + checked(PlayerInfos.boostTankVal * 20);
			PlayerInfos.currentBoost = PlayerInfos.maxBoost;
			maxBoost = PlayerInfos.maxBoost;
			availableBoost = maxBoost;
			if (PlayerInfos.techObj == "Super Boost")
			{
				if (DebugConsole.debugMode)
					DebugConsole.Message("attaching super boost");
				onBoost = checked((int)(onBoost * 1.3f));
			}
		}
	}

	public virtual void Start()
	{
		orbitCam = (LFOCam)lfoController.orbitCam.GetComponent(typeof(LFOCam));
		inputScript = lfoController.inputScript;
		// Weight lowers forward acceleration: speed 60, weight 3 and modifier 1 give 60 - 2 = 58.
		lfoSpeed = PlayerInfos.lfoSpeed - PlayerInfos.lfoWeight / 1.5f * PlayerInfos.lfoWeightMod;
	}

	public virtual void FixedUpdate()
	{
		// Boost runs first so the thrust below uses this step's boostSpeed.
		this.Boost();
		if (isOnTrapar)
		{
			InterpolateDrag();
			body.AddRelativeForce(Vector3.up * traparLift);
			// In trick mode thrust is halved and pushes along tforward, so it is reversed when
			// moving backward and absent while tforward is 0.
			if (!PlayerInfos.trickMode)
				body.AddRelativeForce(Vector3.forward * lfoSpeed, ForceMode.Acceleration);
			else
				body.AddRelativeForce(Vector3.forward * (float)tforward * (lfoSpeed / 2f), ForceMode.Acceleration);
		}
		else
			OffTraparDrag();
		if (PlayerInfos.ignoreTime)
		{
			body.AddRelativeTorque(Vector3.right * PlayerInfos.pitch * yrpCu.z * 5f);
			body.AddRelativeTorque(Vector3.up * PlayerInfos.yaw * yrpCu.x * 5f);
			body.AddRelativeTorque(Vector3.forward * PlayerInfos.roll * yrpCu.y * 5f);
			// Weight reduces boost thrust by 500 per unit, down to none. With sprint at 0 no thrust
			// is applied whatever boostSpeed holds.
			body.AddRelativeForce(Vector3.forward * PlayerInfos.sprint * (float)Mathf.Max(0, boostSpeed - PlayerInfos.lfoWeight * 500) * 5f);
		}
		else
		{
			body.AddRelativeTorque(Vector3.right * PlayerInfos.pitch * yrpCu.z);
			body.AddRelativeTorque(Vector3.up * PlayerInfos.yaw * yrpCu.x);
			body.AddRelativeTorque(Vector3.forward * PlayerInfos.roll * yrpCu.y);
			body.AddRelativeForce(Vector3.forward * PlayerInfos.sprint * (float)Mathf.Max(0, boostSpeed - PlayerInfos.lfoWeight * 500));
		}
		if (canSnap)
		{
			// The two forces cancel, leaving a torque of 2 × 5 × 12500 times the sine of the tilt
			// that turns the craft's up axis toward world up.
			body.AddForceAtPosition(Vector3.up * force, transform.up * offset);
			body.AddForceAtPosition(-Vector3.up * force, -transform.up * offset);
			PlayerInfos.isUprighting = true;
		}
		else
			PlayerInfos.isUprighting = false;
	}

	public virtual void Update()
	{
		// The trapar state is settled before the effects below read isOnTrapar.
		this.CheckTrapar();
		if (PlayerInfos.pitchMo || PlayerInfos.yawMo)
			if (isOnTrapar)
			{
				traparAudio.Turn();
			}
		if (PlayerInfos.pitch < 0.5f * -1f)
		{
			particleController.SplashUp();
		}
		if (PlayerInfos.yaw < 0.5f * -1f)
		{
			particleController.SplashRight();
		}
		if (PlayerInfos.yaw > 0.5f)
		{
			particleController.SplashLeft();
		}
		// One jump press turns uprighting on and the next turns it off.
		if (PlayerInfos.jumpMom)
		{
			canSnap = !canSnap;
			PlayerInfos.isUprighting = canSnap;
		}
		if (!isOnTrapar)
		{
			orbitCam.Strafe(0f, 0f, true);
			orbitCam.canSnap = false;
		}
		else
			orbitCam.Strafe(PlayerInfos.yaw, PlayerInfos.pitch, false);
		// Velocity is expressed in the craft's own axes, so y is its vertical and z its forward
		// speed.
		Vector3 localVelocity = transform.InverseTransformDirection(body.velocity);
		yVelocity = localVelocity.y;
		zVelocity = localVelocity.z;
		PlayerInfos.currentBoost = availableBoost;
	}

	public virtual void Boost()
	{
		if (PlayerInfos.sprintBool)
		{
			// A boost starts only from a non-empty tank and stops once it is empty; releasing
			// sprint also stops it.
			if (!wasBoosting && availableBoost > 0)
			{
				boostSpeed = onBoost;
				jets.PartBoost(true);
				wasBoosting = true;
			}
			if (!(availableBoost > 0) && wasBoosting)
			{
				boostSpeed = 0;
				jets.PartBoost(false);
				wasBoosting = false;
			}
			else
			{
				// The tank can dip a little below zero before the next step ends the boost.
				if (wasBoosting && !DebugConsole.infiniboost)
					availableBoost -= Time.deltaTime * 50f;
			}
			// Refill starts only 2 seconds after sprint was last held.
			boostTimer = Time.time;
		}
		else
		{
			if (wasBoosting)
			{
				jets.PartBoost(false);
				boostSpeed = 0;
				wasBoosting = false;
			}
			if (availableBoost < maxBoost && Time.time - boostTimer > 2f)
			{
				availableBoost += Time.deltaTime * boostCharger;
				// This tech doubles the 15-per-second refill to 30.
				if (PlayerInfos.techObj == "Boost Charger Xtreme")
					availableBoost += Time.deltaTime * boostCharger;
			}
		}
	}


	public virtual void CheckTrapar()
	{
		// Drag, gains, camera snap and effects change only on the boarding or leaving transition,
		// not every frame.
		if (PlayerInfos.crouchBool)
		{
			if (isOnTrapar)
			{
				orbitCam.canSnap = false;
				body.drag = offDrag;
				yrpCu = yrpOff;
				particleController.EmitState(2);
			}
			isOnTrapar = false;
		}
		else
		{
			if (!isOnTrapar)
			{
				orbitCam.canSnap = true;
				yrpCu = yrpOn;
				body.drag = onDrag;
				particleController.EmitState(1);
				animationController.OnTrapar();
			}
			isOnTrapar = true;
		}
	}

	public virtual void InterpolateDrag()
	{
		Vector3 localVelocity = transform.InverseTransformDirection(body.velocity);
		float ySlowness = 0f;
		// Sinking speed loses a share that moves into forward speed: local y of -21 becomes -20,
		// and the 1 removed, divided by 1.05, adds about 0.95 to z's size in its current
		// direction.
		if (localVelocity.y < 0f)
		{
			ySlowness = localVelocity.y;
			localVelocity.y /= 1.05f;
			ySlowness -= localVelocity.y;
			ySlowness /= 1.05f;
			if (localVelocity.z > 0f)
			{
				localVelocity.z += ySlowness * -1f;
				tforward = 1;
			}
			else
			{
				tforward = -1;
				localVelocity.z -= ySlowness * -1f;
			}
			// Sideways slide is damped more only while steering toward it.
			if (localVelocity.x > 0f && PlayerInfos.yaw > 0.2f)
				localVelocity.x /= 1.02f;
			else if (localVelocity.x < 0f && PlayerInfos.yaw < 0.2f * -1f)
				localVelocity.x /= 1.02f;
		}
		body.velocity = transform.TransformDirection(localVelocity);
		Vector3 velocity = body.velocity;
		// In world axes x and z lose about 1.5% per step, rising speed 1.5%, and vertical speed
		// another 1% for each of x, z or y beyond 200.
		velocity.x /= 1.015f;
		body.velocity = velocity;
		if (body.velocity.x < -200f || body.velocity.x > 200f)
		{
			velocity = body.velocity;
			velocity.y /= 1.01f;
			body.velocity = velocity;
		}
		velocity = body.velocity;
		velocity.z /= 1.015f;
		body.velocity = velocity;
		if (body.velocity.z < -200f || body.velocity.z > 200f)
		{
			velocity = body.velocity;
			velocity.y /= 1.01f;
			body.velocity = velocity;
		}
		if (body.velocity.y > 0f)
		{
			velocity = body.velocity;
			velocity.y /= 1.015f;
			body.velocity = velocity;
		}
		if (!(body.velocity.y < -200f) && !(body.velocity.y > 200f))
		{
			return;
		}
		velocity = body.velocity;
		velocity.y /= 1.01f;
		body.velocity = velocity;
	}

	public virtual void OffTraparDrag()
	{
		// Off the trapar, local sideways speed and then world x each lose 0.7%, z 0.7%, rising
		// speed 1%, and falls faster than 200 lose 1%.
		Vector3 localVelocity = transform.InverseTransformDirection(body.velocity);
		localVelocity.x /= 1.007f;
		body.velocity = transform.TransformDirection(localVelocity);
		Vector3 velocity = body.velocity;
		velocity.x /= 1.007f;
		body.velocity = velocity;
		velocity = body.velocity;
		velocity.z /= 1.007f;
		body.velocity = velocity;
		if (body.velocity.y > 0f)
		{
			velocity = body.velocity;
			velocity.y /= 1.01f;
			body.velocity = velocity;
		}
		if (body.velocity.y < -200f)
		{
			velocity = body.velocity;
			velocity.y /= 1.01f;
			body.velocity = velocity;
		}
	}

	public virtual void OnDisable()
	{
		// Exceptions from the effect calls are discarded; if one throws, isOnTrapar keeps its
		// value because it is assigned after them.
		try
		{
			particleController.EmitState(2);
			traparAudio.StopTrapar(1);
			isOnTrapar = false;
		}
		catch (Exception)
		{
		}
	}

	public virtual void Main()
	{
	}
}
