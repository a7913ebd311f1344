/*
 * Drives a board's trail visuals: particle emitters, four TronTrail ribbons, a bow-shock renderer
 * and trail audio. EmitState switches among three emit modes, and on the owning peer it
 * rebroadcasts the mode to the others. A copy that does not own the object asks the owner for the
 * current mode in Awake, and the owner answers through GetState. Update animates the side and
 * center trail textures from the TexArrayLoader frame arrays, steers the center trail and bow
 * shock from the parent rigidbody's motion, and undoes any splash after half a second. The Splash
 * methods, SetYVelocity and SetBoardObject are entry points for other scripts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ParticleControl : MonoBehaviour
{

    public ParticleEmitter particles2;

    public ParticleEmitter particles3;

    public ParticleEmitter particles4;

    public ParticleEmitter particlesLeft;

    public ParticleEmitter particlesRight;

    public Renderer bowShock;

    private Transform bowShockTrans;

    public TronTrail trailLeft;

    public TronTrail trailRight;

    public TronTrail trailCenter;

    public TronTrail trailCharacter;

    public bool isSwelling = false;

    /// <summary>
    /// Time.time of the last splash; Update restores the emitters once 0.5 s have passed since
    /// then.
    /// </summary>
    private float splashTimer;

    /// <summary>
    /// Set by any Splash method and cleared by Update; while it is set, further splashes are
    /// ignored.
    /// </summary>
    private bool splashed = false;

    /// <summary>
    /// Local velocities captured in Awake, before any splash can change them, and restored by
    /// Update after a splash.
    /// </summary>
    private Vector3 leftVeloc;

    private Vector3 rightVeloc;

    private float oldSize;

    private Rigidbody body;

    /// <summary>
    /// Last value passed to SetYVelocity; above 200 the bow shock flickers.
    /// </summary>
    private float zVeloc;

    private Vector3 velocityDirection;

    /// <summary>
    /// Playback rate, in frames per second, of the center trail texture sequence; mainTimer holds
    /// the scaled time at which the current loop began.
    /// </summary>
    private int mainSpeed = 30;

    private float mainTimer;

    public traparAudio trapAudio;

    /// <summary>
    /// Playback rate of the side trail texture sequence; scrollTimer marks the start of its current
    /// loop.
    /// </summary>
    private int scrollSpeed = 30;

    private float scrollTimer;

    public Vector3 angVeloc;

    /// <summary>
    /// Mode last applied by EmitState, sent to any peer that asks through GetState.
    /// </summary>
    private int emitState = 2;

    public ParticleControl()
    {
        isSwelling = false;
        splashed = false;
        mainSpeed = 30;
        scrollSpeed = 30;
        emitState = 2;
    }

    public void Awake()
    {
        rightVeloc = particlesRight.localVelocity;
        leftVeloc = particlesLeft.localVelocity;
        // Taken from the parent; if the parent has no rigidbody, Update stops after the texture
        // animation.
        body = transform.parent.rigidbody;
        bowShock.enabled = true;
        bowShockTrans = bowShock.transform;
        trailCharacter.height = 0.5f;
        trailCharacter.renderer.enabled = false;
        // Starts in mode 2, with all emission off; on the owner this is also broadcast to others.
        EmitState(2);
        trailCenter.fromCenter = true;
        if (!networkView.isMine)
            networkView.RPC("GetState", networkView.owner, new object[0]);
    }

    [RPC]
    public void GetState(NetworkMessageInfo info)
    {
        // Replies only to the requester, with an EmitState RPC carrying the stored mode.
        networkView.RPC("EmitState", info.sender, new object[] { emitState });
    }

    public void Update()
    {
        // Splash reset: after 0.5 s both emitters return to max size 2, velocity scale 0.05 and
        // their cached local velocities.
        if (Time.time - splashTimer > 0.5f && splashed)
        {
            particlesRight.maxSize = 2f;
            particlesLeft.maxSize = 2f;
            particlesLeft.emitterVelocityScale = 0.05f;
            particlesRight.emitterVelocityScale = 0.05f;
            particlesLeft.localVelocity = leftVeloc;
            particlesRight.localVelocity = rightVeloc;
            splashed = false;
        }

        // Loops the frame counter. With scrollSpeed 30 and a 10-texture array, once the scaled
        // time runs more than 9 frames past scrollTimer the loop restarts, so the rounded frame
        // stays within 0 to 9.
        if (Time.time * scrollSpeed - scrollTimer > TexArrayLoader.traparSide.Length - 1)
            scrollTimer = Time.time * scrollSpeed;

        float frame = Mathf.Round(Time.time * scrollSpeed - scrollTimer);
        trailLeft.renderer.material.mainTexture = TexArrayLoader.traparSide[RuntimeServices.NormalizeArrayIndex(TexArrayLoader.traparSide, (int)frame)];
        trailRight.renderer.material.mainTexture = TexArrayLoader.traparSide[RuntimeServices.NormalizeArrayIndex(TexArrayLoader.traparSide, (int)frame)];
        if (Time.time * mainSpeed - mainTimer > TexArrayLoader.traparCenter.Length - 1)
            mainTimer = Time.time * mainSpeed;

        frame = Mathf.Round(Time.time * mainSpeed - mainTimer);
        trailCenter.renderer.material.mainTexture = TexArrayLoader.traparCenter[RuntimeServices.NormalizeArrayIndex(TexArrayLoader.traparCenter, (int)frame)];
        if (!body)
            return;

        // Angular velocity in this object's local frame; its y component drives the center trail's
        // sway.
        angVeloc = transform.InverseTransformDirection(body.angularVelocity);
        Vector3 localEulerAngles = trailCenter.transform.localEulerAngles;
        // Yaw is -45 degrees per rad/s of local turn and roll is -25 degrees per rad/s offset by
        // -90. For angVeloc.y = 1 the trail yaws to -45 and rolls to -115 degrees.
        localEulerAngles.y = angVeloc.y * -45;
        trailCenter.transform.localEulerAngles = localEulerAngles;
        Vector3 rollAngles = trailCenter.transform.localEulerAngles;
        rollAngles.z = angVeloc.y * -25 - 90;
        trailCenter.transform.localEulerAngles = rollAngles;
        Vector3 centerPos = trailCenter.transform.localPosition;
        centerPos.x = 0;
        trailCenter.transform.localPosition = centerPos;
        // The bow shock faces opposite to the direction of travel. A zero velocity normalizes to a
        // zero vector, which LookRotation cannot use, so Vector3.one is used instead.
        Vector3 backward = -body.velocity.normalized;
        if (backward == Vector3.zero)
            backward = Vector3.one;

        // Eases a quarter of the way toward the target facing each frame.
        bowShockTrans.rotation = Quaternion.Lerp(bowShockTrans.rotation, Quaternion.LookRotation(backward), 0.25f);
        // The swell's state reaches every peer through GameSetup.ActivateSwell.
        isSwelling = GameSetup.isSwelling;
        // While swelling, the bow shock color is left as it is.
        if (isSwelling)
            return;

        // Above 200 the shock is white with a new random alpha each frame, which makes it flicker;
        // otherwise it fades toward clear at a rate of 5 per second.
        if (zVeloc > 200)
        {
            bowShock.material.color = Color.Lerp(bowShock.material.color, new Color(1f, 1f, 1f, UnityEngine.Random.value), Time.deltaTime * 10);
            bowShock.enabled = true;
        }
        else
            bowShock.material.color = Color.Lerp(bowShock.material.color, Color.clear, Time.deltaTime * 5);
    }

    [RPC]
    public void EmitState(int state)
    {
        switch (state)
        {
            case 1:
                particles2.emit = true;
                particles3.emit = true;
                particles4.emit = true;
                particlesLeft.emit = true;
                particlesRight.emit = true;
                trailLeft.generateNewSection = true;
                trailCenter.generateNewSection = true;
                trailRight.generateNewSection = true;
                trailCharacter.generateNewSection = false;
                trapAudio.PlayTrapar();
                OnSplash();
                break;
            case 2:
                particles2.emit = false;
                particles3.emit = false;
                particles4.emit = false;
                particlesLeft.emit = false;
                particlesRight.emit = false;
                trailLeft.generateNewSection = false;
                trailCenter.generateNewSection = false;
                trailRight.generateNewSection = false;
                trailCharacter.generateNewSection = false;
                trapAudio.StopTrapar(1);
                break;
            case 3:
                particles2.emit = false;
                particles3.emit = false;
                particles4.emit = false;
                particlesLeft.emit = false;
                particlesRight.emit = false;
                trailLeft.generateNewSection = false;
                trailCenter.generateNewSection = false;
                trailRight.generateNewSection = false;
                trailCharacter.generateNewSection = true;
                trapAudio.StopTrapar(1);
                break;
            default:
                break;
        }

        emitState = state;
        // Only the owner rebroadcasts; the copies that receive it are not owners, so the RPC does
        // not echo back.
        if (networkView.isMine)
            networkView.RPC("EmitState", RPCMode.Others, new object[] { state });
    }

    public void OnSplash()
    {
    }

    /// <summary>
    /// Does nothing while a splash is in progress; otherwise it enlarges the emitter to size 5,
    /// sets its upward local velocity and starts the 0.5 s timer that Update checks.
    /// </summary>
    public void SplashRight()
    {
        if (!splashed)
        {
            particlesRight.maxSize = 5f;
            Vector3 localVelocity = particlesRight.localVelocity;
            localVelocity.y = 2;
            particlesRight.localVelocity = localVelocity;
            splashTimer = Time.time;
            splashed = true;
        }
    }

    public void SplashLeft()
    {
        if (!splashed)
        {
            particlesLeft.maxSize = 5f;
            Vector3 localVelocity = particlesLeft.localVelocity;
            localVelocity.y = 2;
            particlesLeft.localVelocity = localVelocity;
            splashTimer = Time.time;
            splashed = true;
        }
    }

    /// <summary>
    /// Acts on both emitters at once and pushes their local velocity down to y = -5.
    /// </summary>
    public void SplashUp()
    {
        if (!splashed)
        {
            particlesLeft.maxSize = 5f;
            Vector3 localVelocity = particlesLeft.localVelocity;
            localVelocity.y = -5;
            particlesLeft.localVelocity = localVelocity;
            particlesRight.maxSize = 5f;
            Vector3 rightVelocity = particlesRight.localVelocity;
            rightVelocity.y = -5;
            particlesRight.localVelocity = rightVelocity;
            splashTimer = Time.time;
            splashed = true;
        }
    }

    /// <summary>
    /// Stores the value in zVeloc for the bow shock test in Update.
    /// </summary>
    public void SetYVelocity(float velocity)
    {
        zVeloc = velocity;
    }

    /// <summary>
    /// Reparents this effect onto newTrans with a local pitch of 90 degrees and a local position of
    /// (0, 3, -0.9). Each axis is set through a copy because Transform properties return values.
    /// </summary>
    public void SetBoardObject(Transform newTrans)
    {
        transform.parent = newTrans;
        transform.localRotation = Quaternion.identity;
        Vector3 localEulerAngles = transform.localEulerAngles;
        localEulerAngles.x = 90;
        transform.localEulerAngles = localEulerAngles;
        transform.localPosition = Vector3.zero;
        Vector3 posZ = transform.localPosition;
        posZ.z = -0.9f;
        transform.localPosition = posZ;
        Vector3 posY = transform.localPosition;
        posY.y = 3;
        transform.localPosition = posY;
    }

    public void Main()
    {
    }
}
