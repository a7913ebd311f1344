/*
 * Physics driver for the vehicle body. Each fixed step, unless the body is kinematic,
 * OffTraparDrag damps the velocity. Propulsion then runs only if OnCollisionStay set canPropel
 * since the last step, and the flag is cleared at once, so the body pushes and turns only while
 * touching something. The push is pitch times speed as a velocity change along local forward, and
 * the turn is steer times 100 degrees per second around local up.
 */
using UnityEngine;

[System.Serializable]
public class LFOCar : MonoBehaviour
{
    private int speed;
    public int boostMultiplier;
    public Vector3 eulerAngleVelocity;
    private bool canPropel;
    private LFOController lfoController;
    private PlayerInfos input;
    private Rigidbody body;
    private Transform trans;

    public LFOCar()
    {
        speed = 1;
        boostMultiplier = 2;
        eulerAngleVelocity = new Vector3(0, 100, 0);
        canPropel = false;
    }
    public void Awake()
    {
        lfoController = (LFOController)GetComponent(typeof(LFOController));
        input = PlayerInfos.thisScript;
        body = rigidbody;
        trans = transform;
    }
    public void FixedUpdate()
    {
        if (body.isKinematic)
            return;
        OffTraparDrag();
        if (!canPropel)
            return;
        canPropel = false;
        // Inside FixedUpdate, Time.deltaTime is the fixed step; at 0.02 s with steer 1, that is 2
        // degrees per step.
        var rot = Quaternion.Euler(eulerAngleVelocity * PlayerInfos.steer * Time.deltaTime);
        // VelocityChange ignores mass; with pitch 1 and speed 1, the body gains 1 unit/s forward
        // each step.
        body.AddRelativeForce(Vector3.forward * PlayerInfos.pitch * speed, ForceMode.VelocityChange);
        body.MoveRotation(body.rotation * rot);
    }
    /// <summary>
    /// Damps the velocity: local sideways speed and then world x and z are each divided by 1.007
    /// (10 becomes about 9.93), and upward speed is divided by 1.01. Falling faster than 200
    /// units/s is also divided by 1.01.
    /// </summary>
    public void OffTraparDrag()
    {
        var localVel = transform.InverseTransformDirection(body.velocity);
        localVel.x /= 1.007f;
        body.velocity = transform.TransformDirection(localVel);
        body.velocity = new Vector3((body.velocity.x / 1.007f), body.velocity.y, body.velocity.z);
        body.velocity = new Vector3(body.velocity.x, body.velocity.y, body.velocity.z / 1.007f);
        var upGravity = 1.01f;
        var maxFall = -200;
        if (body.velocity.y > 0)
            body.velocity = new Vector3(body.velocity.x, body.velocity.y / upGravity, body.velocity.z);
        if (body.velocity.y < maxFall)
            body.velocity = new Vector3(body.velocity.x, body.velocity.y / 1.01f, body.velocity.z);
    }
    public void OnCollisionStay()
    {
        canPropel = true;
    }

    public virtual void Main()
    {
    }
}
