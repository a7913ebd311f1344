/*
 * Flight physics for a board that either rides its trail or flies free. Update first calls
 * CheckTrapar, which reads crouch to switch between the two modes and, on each change, sets drag,
 * torque gains, trail effects and the camera. Update then reads momentary inputs to set the strafe
 * direction or vertical drift. FixedUpdate applies boost, the current mode's drag shaping, trail
 * lift and strafe acceleration, and sprint thrust. On the trail it aligns heading toward
 * fireTarget, and off the trail it applies torque steering. Boost manages a fuel tank that drains
 * while sprinting and refills after a pause.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SpearheadFlight : LFORefboard
{

    public PlayerRefboardTrail trailControl;

    public Transform fireTarget;

    public Transform trans;

    /// <summary>
    /// Angles toward fireTarget, recomputed each physics step; yaw turns the board while on the
    /// trail.
    /// </summary>
    public float aroundYaw;

    public float aroundPitch;

    public float strafeUp = 50;

    public float strafeRight = 50;

    /// <summary>
    /// World direction of constant acceleration while on the trail; set by pitch or yaw taps and
    /// reset to forward while boosting.
    /// </summary>
    public Vector3 strafeDir = Vector3.forward;

    /// <summary>
    /// Vertical drift: 1 is up, -1 is down and 0 is none; toggled by roll taps and cleared by
    /// boost.
    /// </summary>
    public int uVDir = 0;

    public SpearheadFlight()
    {
        strafeUp = 50;
        strafeRight = 50;
        strafeDir = Vector3.forward;
        uVDir = 0;
    }

    public override void Awake()
    {
        trans = transform;
        body = rigidbody;
        lfoController = (LFOController)GetComponent(typeof(LFOController));
        jets = (ThrusterController)GetComponent(typeof(ThrusterController));
        // Torque gains use x for yaw, y for roll and z for pitch; yrpOff, used off the trail, is
        // 25 times yrpOn.
        yrpOn = new Vector3(500000f, 750000f, 500000f);
        yrpOff = new Vector3(12500000f, 18750000f, 12500000f);
        canSnap = true;
        PlayerInfos.isUprighting = canSnap;
        yrpCu = yrpOn;
        if (networkView.isMine)
        {
            // Only the owner sets up the tank. For example, boostTankVal 3 gives baseBoostTank +
            // 60, and the tank starts full.
            PlayerInfos.maxBoost = baseBoostTank + PlayerInfos.boostTankVal * 20;
            PlayerInfos.currentBoost = PlayerInfos.maxBoost;
            maxBoost = PlayerInfos.maxBoost;
            availableBoost = maxBoost;
            if (PlayerInfos.techObj == "Super Boost")
            {
                if (DebugConsole.debugMode)
                    DebugConsole.Message("attaching super boost");

                // Super Boost raises boost thrust by 30%, truncated to an int.
                onBoost = (int)(onBoost * 1.3f);
            }
        }
    }

    public override void Start()
    {
        orbitCam = (LFOCam)lfoController.orbitCam.GetComponent(typeof(LFOCam));
        inputScript = lfoController.inputScript;
        strafeDir = trans.forward;
        // Trail speed falls with weight: speed 100, weight 3 and modifier 1 give 100 - 2 = 98.
        lfoSpeed = PlayerInfos.lfoSpeed - PlayerInfos.lfoWeight / 1.5f * PlayerInfos.lfoWeightMod;
    }

    public override void FixedUpdate()
    {
        body.angularDrag = 10f;
        Boost();
        if (isOnTrapar)
        {
            InterpolateDrag();
            body.AddRelativeForce(Vector3.up * traparLift);
            body.AddForce(strafeDir * lfoSpeed, ForceMode.Acceleration);
            // uVDir pushes along local up with 50 per unit when rising but only 10 when sinking.
            if (uVDir > 0)
                body.AddRelativeForce(Vector3.up * uVDir * 50, ForceMode.Acceleration);
            else if (uVDir < 0)
                body.AddRelativeForce(Vector3.up * uVDir * 10, ForceMode.Acceleration);
        }
        else
            OffTraparDrag();

        aroundYaw = X3d.AngleAroundAxis(trans.forward, fireTarget.position - trans.position, trans.up);
        aroundPitch = X3d.AngleAroundAxis(trans.forward, fireTarget.position - trans.position, trans.right);
        // Pitch toward the target is kept within plus or minus 1.
        aroundPitch = Mathf.Clamp(aroundPitch, 1f * -1, 1f);
        // Sprint thrust drops by 500 per unit of weight, down to none, and applies both on and off
        // the trail.
        body.AddRelativeForce(Vector3.forward * PlayerInfos.sprint * Mathf.Max(0, boostSpeed - PlayerInfos.lfoWeight * 500));
        if (isOnTrapar)
        {
            // On the trail the body turns 10% per step toward facing fireTarget around its local
            // up axis.
            Quaternion rotation = body.rotation;
            Quaternion targetRotation = rotation * Quaternion.AngleAxis(aroundYaw, Vector3.up);
            body.rotation = Quaternion.Slerp(rotation, targetRotation, 0.1f);
        }
        else
        {
            // Off the trail, the pitch, yaw and roll inputs apply torque scaled by the current
            // gains.
            body.AddRelativeTorque(Vector3.right * PlayerInfos.pitch * yrpCu.z);
            body.AddRelativeTorque(Vector3.up * PlayerInfos.yaw * yrpCu.x);
            body.AddRelativeTorque(Vector3.forward * PlayerInfos.roll * yrpCu.y);
        }

        // Equal and opposite vertical forces at two opposite points form a couple that tends to
        // turn local up toward world up; Update toggles canSnap on each jumpMom.
        if (canSnap)
        {
            body.AddForceAtPosition(Vector3.up * force * 10, transform.up * offset);
            body.AddForceAtPosition(-Vector3.up * force * 10, -transform.up * offset);
        }
    }

    public override void Update()
    {
        // CheckTrapar runs first so the rest of this frame sees the current mode.
        CheckTrapar();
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
        else if (PlayerInfos.pitchMo)
        {
            // A pitch tap aims strafeDir forward or back and sets speed 50 at once; Mathf.Sign
            // gives 1 for zero. Only the first of the pitch, yaw and roll taps is handled in a
            // frame.
            strafeDir = trans.forward * Mathf.Sign(PlayerInfos.pitch);
            body.velocity = strafeDir * 50;
        }
        else if (PlayerInfos.yawMo)
        {
            strafeDir = trans.right * Mathf.Sign(PlayerInfos.yaw);
            body.velocity = strafeDir * 50;
        }
        else if (PlayerInfos.rollMo)
        {
            // A roll tap toggles drift: from 0 it takes the sign of roll, and from any other value
            // it returns to 0.
            if (uVDir == 0)
                uVDir = (int)Mathf.Sign(PlayerInfos.roll);
            else
                uVDir = 0;
        }

        // Local velocity components are stored in yVelocity and zVelocity each frame, and the
        // remaining fuel is mirrored into PlayerInfos.
        Vector3 localVelocity = transform.InverseTransformDirection(body.velocity);
        yVelocity = localVelocity.y;
        zVelocity = localVelocity.z;
        PlayerInfos.currentBoost = availableBoost;
    }

    public override void Boost()
    {
        if (PlayerInfos.sprintBool)
        {
            // A boost starts only when the tank has fuel. While it lasts it drains 50 per second
            // unless infiniboost is on, and it snaps strafe back to forward with no drift.
            if (!wasBoosting && availableBoost > 0)
            {
                boostSpeed = onBoost;
                jets.PartBoost(true);
                wasBoosting = true;
            }

            // Running dry during a boost ends it in the same frame.
            if (!(availableBoost > 0) && wasBoosting)
            {
                boostSpeed = 0;
                jets.PartBoost(false);
                wasBoosting = false;
            }
            else if (wasBoosting)
            {
                if (!DebugConsole.infiniboost)
                    availableBoost -= Time.deltaTime * 50;

                strafeDir = trans.forward;
                uVDir = 0;
            }

            // Refreshed every frame sprint is held, so refilling starts 2 s after release.
            boostTimer = Time.time;
        }
        else
        {
            if (wasBoosting)
            {
                boostSpeed = 0;
                jets.PartBoost(false);
                wasBoosting = false;
            }

            if (availableBoost < maxBoost && Time.time - boostTimer > 2)
            {
                // Refills at boostCharger per second, or twice that with the Boost Charger Xtreme
                // tech.
                availableBoost += Time.deltaTime * boostCharger;
                if (PlayerInfos.techObj == "Boost Charger Xtreme")
                    availableBoost += Time.deltaTime * boostCharger;
            }
        }
    }

    public override void CheckTrapar()
    {
        // Holding crouch leaves the trail and releasing it rejoins. The side effects run only on
        // the frame the mode changes, because isOnTrapar is tested before it is assigned.
        if (PlayerInfos.crouchBool)
        {
            if (isOnTrapar)
            {
                orbitCam.canSnap = false;
                body.drag = offDrag;
                yrpCu = yrpOff;
                trailControl.EmitState(2);
            }

            isOnTrapar = false;
        }
        else
        {
            if (!isOnTrapar)
            {
                orbitCam.canSnap = true;
                // Calls ResetRot by name on the camera's SpearheadCam component, so the orbit
                // starts from the board's rotation.
                UnityRuntimeServices.Invoke(orbitCam.GetComponent(typeof(SpearheadCam)), "ResetRot", new object[] { trans.rotation }, typeof(MonoBehaviour));
                yrpCu = yrpOn;
                body.drag = onDrag;
                trailControl.EmitState(1);
                animationController.OnTrapar();
            }

            isOnTrapar = true;
        }
    }

    public override void InterpolateDrag()
    {
        Vector3 localVelocity = transform.InverseTransformDirection(body.velocity);
        float ySlowness = default(float);
        // While sinking, unless drifting down, part of the sink speed becomes travel speed. A y of
        // -10.5 becomes -10, ySlowness is -0.5 / 1.05 ≈ -0.476, and z grows in size by 0.476 in
        // the direction it already points, with zero counted as backward.
        if (localVelocity.y < 0 && uVDir > -1)
        {
            ySlowness = localVelocity.y;
            localVelocity.y = localVelocity.y / 1.05f;
            ySlowness -= localVelocity.y;
            ySlowness /= 1.05f;
            if (localVelocity.z > 0)
            {
                localVelocity.z = localVelocity.z + ySlowness * -1;
                tforward = 1;
            }
            else
            {
                tforward = -1;
                localVelocity.z = localVelocity.z - ySlowness * -1;
            }
        }

        body.velocity = transform.TransformDirection(localVelocity);
        // The damping below uses world axes. x and z are divided by 1.015 each step; y is divided
        // by 1.01 whenever x, z or y exceeds 200 in size, and upward y is also divided by 1.015.
        Vector3 velocity = body.velocity;
        velocity.x = velocity.x / 1.015f;
        body.velocity = velocity;
        if (body.velocity.x < -200 || body.velocity.x > 200)
        {
            velocity = body.velocity;
            velocity.y = velocity.y / 1.01f;
            body.velocity = velocity;
        }

        velocity = body.velocity;
        velocity.z = velocity.z / 1.015f;
        body.velocity = velocity;
        if (body.velocity.z < -200 || body.velocity.z > 200)
        {
            velocity = body.velocity;
            velocity.y = velocity.y / 1.01f;
            body.velocity = velocity;
        }

        if (body.velocity.y > 0)
        {
            velocity = body.velocity;
            velocity.y = velocity.y / 1.015f;
            body.velocity = velocity;
        }

        if (!(body.velocity.y < -200))
            if (!(body.velocity.y > 200))
                return;

        velocity = body.velocity;
        velocity.y = velocity.y / 1.01f;
        body.velocity = velocity;
    }

    public override void OffTraparDrag()
    {
        // Off the trail, sideways speed is divided by 1.007 in local space and world x and z by
        // 1.007 again. Rising speed is divided by 1.01, and falling speed only once it passes 200.
        Vector3 localVelocity = transform.InverseTransformDirection(body.velocity);
        localVelocity.x = localVelocity.x / 1.007f;
        body.velocity = transform.TransformDirection(localVelocity);
        Vector3 velocity = body.velocity;
        velocity.x = velocity.x / 1.007f;
        body.velocity = velocity;
        velocity = body.velocity;
        velocity.z = velocity.z / 1.007f;
        body.velocity = velocity;
        if (body.velocity.y > 0)
        {
            velocity = body.velocity;
            velocity.y = velocity.y / 1.01f;
            body.velocity = velocity;
        }

        if (body.velocity.y < -200)
        {
            velocity = body.velocity;
            velocity.y = velocity.y / 1.01f;
            body.velocity = velocity;
        }
    }

    public override void OnDisable()
    {
        // Stops the trail effects and audio; any exception raised here is swallowed, so disabling
        // does not throw.
        try
        {
            trailControl.EmitState(2);
            this.traparAudio.StopTrapar(1);
            isOnTrapar = false;
        }
        catch (Exception)
        {
        }
    }

    public override void Main()
    {
    }
}
