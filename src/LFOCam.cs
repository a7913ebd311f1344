/*
 * Orbit camera around a target. LateUpdate turns the locked-cursor mouse into yaw x and pitch y,
 * and eases back to the original local pose after 2 s without horizontal mouse movement. It eases
 * distance toward prevDist, places the camera from rotation, offsets and slideView, and adjusts
 * and clamps prevDist with the scroll wheel. DeathCamera sets dead, which freezes the orbit, and
 * Strafe and Zoom feed the horizontal, vertical and speedDist offsets.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/LFOs camera")]
public class LFOCam : MonoBehaviour
{
    public Transform target;
    public float distance;
    /// <summary>
    /// Integer target distance that distance chases; the scroll wheel, DeathCamera and the clamp in
    /// LateUpdate change it.
    /// </summary>
    protected int prevDist;
    public float horizontal;
    public float vertical;
    public float speedDist;
    public float xSpeed;
    public float ySpeed;
    public int yMinLimit;
    public int yMaxLimit;
    public bool canSnap;
    public float x;
    public float y;
    protected float timeOut;
    protected Quaternion origiRot;
    protected Vector3 origiPos;
    protected bool dead;
    protected Vector3 explodeTarget;
    protected float xVelocity;
    protected float yVelocity;
    protected Vector3 primaryTarget;
    protected Transform secondaryTarget;
    protected Vector3 deathLocation;
    protected Vector3 lastLocal;
    protected Transform transformParent;
    /// <summary>
    /// After placement, the camera is moved 3 units right and 5 up along its own axes.
    /// </summary>
    protected Vector2 slideView;
    /// <summary>
    /// x is the lower and y the upper bound for prevDist.
    /// </summary>
    protected Vector2 minMaxDist;
    protected Vector3 personCamLocation;
    protected float dieTime;
    protected PlayerMovement tempScript;

    public LFOCam()
    {
        distance = 10;
        prevDist = 10;
        horizontal = 0f;
        vertical = 0f;
        speedDist = 0f;
        xSpeed = 250f;
        ySpeed = 120f;
        yMinLimit = -20;
        yMaxLimit = 80;
        canSnap = true;
        x = 0f;
        y = 0f;
        timeOut = 0f;
        dead = false;
        xVelocity = 0f;
        yVelocity = 0f;
        slideView = new Vector2(3, 5);
        minMaxDist = new Vector2(-10, 50);
        personCamLocation = new Vector3(0.2282553f, 0.7664795f, 1.364258f * -1);
    }
    public void Awake()
    {
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        origiRot = transform.localRotation;
        origiPos = transform.localPosition;
        // Frozen so physics cannot turn the camera against the computed rotation.
        if (rigidbody)
            rigidbody.freezeRotation = true;
        primaryTarget = target.position;
        transformParent = transform.parent;
        // Awake runs after deserialization, so these values override whatever was set in the
        // Inspector.
        slideView = new Vector2(3, 5);
        minMaxDist = new Vector2(-10, 50);
        distance = 10;
    }

    public virtual void LateUpdate()
    {
        if (target && !dead)
        {
            if (Input.GetAxis("Mouse X") == 0)
            {
            }
            else
                timeOut = Time.time;
            // Snap-back needs a positive distance, so a camera zoomed in front of the target stays
            // where the mouse put it.
            if (Time.time - timeOut > 2 && canSnap && distance > 0)
            {
                // Eases 1% per frame, then re-reads x and y so later mouse input continues from
                // the eased pose.
                transform.localRotation = Quaternion.Lerp(transform.localRotation, origiRot, 0.01f);
                transform.localPosition = Vector3.Lerp(transform.localPosition, origiPos, 0.01f);
                var angles1 = transform.eulerAngles;
                x = angles1.y;
                y = angles1.x;
            }
            if (Screen.lockCursor)
            {
                var timeScale = Time.timeScale;
                float MouseX;
                float MouseY;
                if (PlayerInfos.ignoreTime)
                {
                    // Dividing by timeScale keeps mouse speed steady in slow motion; at timeScale
                    // 0.5 the raw step doubles. Here the step is capped at 8 degrees per frame.
                    MouseX = Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime * (1 / timeScale);
                    MouseY = Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime * (1 / timeScale);
                    MouseX = Mathf.Clamp(MouseX, 8 * -1, 8);
                    MouseY = Mathf.Clamp(MouseY, 8 * -1, 8);
                }
                else
                {
                    MouseX = Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime * (1 / timeScale);
                    MouseY = Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime * (1 / timeScale);
                    // This clamp scales with timeScale, so at 0.5 the step is capped at 4 degrees
                    // per frame.
                    MouseX = Mathf.Clamp(MouseX, 8 * -1 * timeScale, 8 * timeScale);
                    MouseY = Mathf.Clamp(MouseY, 8 * -1 * timeScale, 8 * timeScale);
                }
                x += MouseX;
                y -= MouseY;
            }
            primaryTarget = target.position;
            if (canSnap)
            {
            }
            var hit = new RaycastHit();
            var REST_SCREENLAYERMASK = 1 << 9;
            REST_SCREENLAYERMASK = ~REST_SCREENLAYERMASK;
            // Eases 10% of the way toward prevDist each frame.
            distance = Mathf.Lerp(distance, (float)prevDist, 0.1f);
            //get & set the current rotation and position
            var rotation = Quaternion.Euler(y, x, 0);
            // The offset is rotated around the target; with distance 10 and speedDist 20, the
            // camera sits 30 units behind.
            var position = rotation * (new Vector3(horizontal, vertical, distance * -1 - speedDist)) + primaryTarget;
            transform.rotation = rotation;
            transform.position = position;
            transform.Translate(Vector3.right * slideView.x);
            transform.Translate(Vector3.up * slideView.y);
        }

        // Runs even when dead or without a target. At or below -10, prevDist resets to (int)-9.75
        // = -9; at or above 50, it resets to (int)49.75 = 49. Otherwise a scroll value of 0.1
        // subtracts 1, and the int cast truncates toward zero.
        if (prevDist <= minMaxDist.x)
            prevDist = (int)(minMaxDist.x + 0.25f);
        else if (prevDist >= minMaxDist.y)
            prevDist = (int)(minMaxDist.y - 0.25f);
        else
            prevDist = (int)(prevDist - Input.GetAxis("Mouse ScrollWheel") * 10);
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        // Plain clamp with no wrapping of angles past 360.
        return Mathf.Clamp(angle, min, max);
    }

    public void DeathCamera(Vector3 explosion, PlayerMovement playerscript, float extTime)
    {
        tempScript = playerscript;
        Debug.Log("time: "+extTime);
        dieTime = Time.time + extTime;
        // Setting dead stops LateUpdate from repositioning the camera; the prevDist of 50 is
        // clamped to 49 on the next frame.
        dead = true;
        explodeTarget = explosion;
        deathLocation = transform.position;
        lastLocal = transform.localPosition;
        transform.parent = null;
        prevDist = 50;
    }

    public virtual void Strafe(float yaw, float pitch, bool center)
    {
        // Putting timeOut 2.5 s in the past makes the snap-back check (more than 2 s) pass at once
        // while steering.
        if (!Mathf.Approximately(yaw, 0) || !Mathf.Approximately(pitch, 0))
            timeOut = Time.time - 2.5f;
        // prevDist / 2 is integer division: with prevDist 11 and yaw 1, horizontal heads toward 5.
        horizontal = Mathf.SmoothDamp(horizontal, yaw * (prevDist / 2), ref xVelocity, 0.3f);
        vertical = Mathf.SmoothDamp(vertical, pitch / 1.3f * (prevDist / 2), ref yVelocity, 0.3f);
        // Centering runs a second damping step this frame, using the pitch without the 1.3
        // division.
        if (center)
        {
            horizontal = Mathf.SmoothDamp(horizontal, yaw * (prevDist / 2), ref xVelocity, 0.3f);
            vertical = Mathf.SmoothDamp(vertical, pitch * (prevDist / 2), ref yVelocity, 0.3f);
        }
    }
    public void Zoom(float state)
    {
        // Maps state 0..1 (clamped by Mathf.Lerp) to 0..20 extra units behind the target.
        speedDist = Mathf.Lerp(0f, 20f, state);
    }
    public void SetActiveState(bool active)
    {
        DebugConsole.Message("setting lfo camera active state: " + active);
        gameObject.SetActiveRecursively(active);
    }

    public virtual void Main()
    {
    }
}
