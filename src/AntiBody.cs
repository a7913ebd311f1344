/*
 * A networked enemy that wanders in circles, homes on a target transform and attacks by spawning
 * voidObj instances. The server decides its lifespan, its death and the first target, and it
 * pushes target ids to the other peers by RPC. On the server, Update turns targetId into target
 * and starts Attack when the target is close. FixedUpdate chooses Straight (circle and schedule
 * AcquireNewTarget), Follow (rigidbody homing) or GoWrdDir (flee or dash along weirdDir). A
 * "weird" attack runs WrdAtck, then FinishWrdAtck after weirdTime, then DrNtAtk, and FinishWait
 * clears both flags after waitTime. Damage is forwarded to the view owner, which subtracts health
 * and calls Die once.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AntiBody : MonoBehaviour
{
    /// <summary>
    /// Scales both the turn lerp factors and Straight's spin, which is rotSpeed*5 degrees per
    /// second (20 with the default).
    /// </summary>
    private float rotSpeed = 4f;
    private float moveSpeed = 90f;
    private NetworkView netView;
    private Transform trans;
    private Rigidbody body;
    public float fleeTime = 2f;
    public float fleeDist = 50f;
    public float attackWait = 1f;
    public float attackDistance = 15f;
    public bool doWeirdAttack = false;
    public float weirdDistance = 30f;
    public float weirdTime = 2f;
    public float waitTime = 1f;
    /// <summary>
    /// Yaw offset in degrees applied around the local up axis while waiting after a weird attack,
    /// so -90 keeps the body side-on to its target.
    /// </summary>
    public float weirdRot = -90f;
    public GameObject explode;
    public GameObject voidObj;
    public NetworkViewID targetId = NetworkViewID.unassigned;
    /// <summary>
    /// Last id this peer broadcast; while it differs from targetId, Update on the server resolves
    /// and resends the target.
    /// </summary>
    private NetworkViewID oldTarget = NetworkViewID.unassigned;
    public Transform target;
    public AntiBodyGod god;
    /// <summary>
    /// Set while an AcquireNewTarget call is pending, so Straight queues only one.
    /// </summary>
    public bool isAcquiring = false;
    /// <summary>
    /// Time of the last attack, compared with attackWait as a cooldown by Attack and refreshed by
    /// DrNtAtk.
    /// </summary>
    private float lastAttack;
    private bool isWaiting = false;
    private bool isWeirding = false;
    private Vector3 weirdDir;
    public float health = 50f;
    /// <summary>
    /// Keeps a body at zero health from scoring its kill or calling Die a second time.
    /// </summary>
    private bool isDieing = false;
    private bool isInvincible = false;

    public void Awake()
    {
        this.netView = this.networkView;
        this.trans = base.transform;
        this.body = base.rigidbody;
        // Registers with GameSetup here; OnDisable removes the same transform.
        GameSetup.AddCor(this.transform);
    }

    public void Start()
    {
        // A random first delay spreads out the position broadcasts of many bodies. UpdatePos then
        // reschedules itself.
        base.Invoke("UpdatePos", UnityEngine.Random.Range(1f, 5f));
        if (Network.isServer)
        {
            // The server gives every body a lifetime of 300 to 350 seconds.
            base.Invoke("Die", UnityEngine.Random.Range(300f, 350f));
        }
        else
        {
            // A client starts without a target and asks the server for it. The server answers only
            // when a target is assigned.
            this.netView.RPC("GetTarget", RPCMode.Server, new object[0]);
        }
    }

    [ContextMenu("Destroy")]
    public void Die()
    {
        if (Network.isServer)
        {
            // Every collider tagged "antibody" within fleeDist gets NearbyDied, so neighbours flee
            // from this spot. The god entry is removed before Network.Destroy.
            Collider[] colliderArray = Physics.OverlapSphere(this.trans.position, this.fleeDist);
            int index = 0;
            int length = colliderArray.Length;
            while (index < length)
            {
                Collider collider = colliderArray[index];
                if (collider.gameObject.tag == "antibody")
                {
                    collider.SendMessage("NearbyDied", this.trans.position);
                }
                index++;
            }
            this.god.DestroyBody(this.netView.viewID);
            Network.Destroy(this.netView.viewID);
        }
    }

    public void NearbyDied(Vector3 pos)
    {
        // Ignored while a weird attack or its wait is pending, so a flee never overwrites the dash
        // direction. The flee vector points away from the death. For example, a body at (10,0,0)
        // and a death at (0,0,0) give a weirdDir of (10,0,0).
        if (!(base.IsInvoking("FinishWrdAtck") || base.IsInvoking("FinishWait")))
        {
            this.isWeirding = true;
            this.weirdDir = this.trans.position - pos;
            base.Invoke("StopFleeing", this.fleeTime);
        }
    }

    public void StopFleeing()
    {
        this.isWeirding = false;
    }

    /// <summary>
    /// Destroys over the network without notifying neighbours or the god list. DestroyAllBodies
    /// relies on this and resets the list itself.
    /// </summary>
    public void QDie()
    {
        if (Network.isServer)
        {
            Network.Destroy(this.netView.viewID);
        }
    }

    public void OnDisable()
    {
        // The explosion and deregistration happen only while a network session is running.
        if (Network.isClient || Network.isServer)
        {
            GameSetup.RemoveCor(base.transform);
            UnityEngine.Object.Instantiate(this.explode, this.trans.position, this.trans.rotation);
        }
    }

    [RPC]
    public void GetTarget(NetworkMessageInfo info)
    {
        if (this.targetId != NetworkViewID.unassigned)
        {
            this.netView.RPC("UpdateTarget", info.sender, new object[] { this.targetId });
        }
    }

    [ContextMenu("Set target over network")]
    public void EditorSetTarget()
    {
        if (this.target != null && this.target.networkView != null)
        {
            this.targetId = this.target.networkView.viewID;
        }
    }

    public void Update()
    {
        // Only the server re-resolves the target. oldTarget is updated only when this peer owns
        // the view.
        if ((this.oldTarget != this.targetId) && Network.isServer)
        {
            this.target = NetworkView.Find(this.targetId).transform;
            if (this.netView.isMine)
            {
                this.netView.RPC("UpdateTarget", RPCMode.Others, new object[] { this.targetId });
                this.oldTarget = this.targetId;
            }
        }
        if (this.target == null)
        {
            this.Straight();
        }
        // Attacks are started only on the peer that owns the target's network view, and not during
        // a flee or dash. A new coroutine starts every frame in range, but Attack's cooldown check
        // drops the extras.
        if (this.target != null && (this.target.networkView.isMine && (!this.isWeirding && (Vector3.Distance(this.target.position, this.trans.position) < this.attackDistance))))
        {
            base.StartCoroutine(this.Attack());
        }
    }

    public void FixedUpdate()
    {
        if (this.target != null && !this.isWeirding)
        {
            // Inside attackDistance the body circles through Straight instead of closing in
            // further.
            if (Vector3.Distance(this.target.position, this.trans.position) < this.attackDistance)
            {
                this.Straight();
            }
            else
            {
                this.Follow();
            }
        }
        else if (this.isWeirding)
        {
            this.GoWrdDir();
        }
    }

    public void GoWrdDir()
    {
        Quaternion quaternion;
        // While waiting, the body turns toward the target offset by weirdRot at 1.5 times the
        // normal lerp rate. With a 0.02 s step that is 0.02*4*1.5 = 0.12 per step.
        if (this.isWaiting)
        {
            if (this.target != null)
            {
                quaternion = Quaternion.LookRotation(this.target.position - this.trans.position, this.trans.up);
                quaternion *= Quaternion.AngleAxis(this.weirdRot, this.trans.up);
            }
            else
            {
                quaternion = this.trans.rotation;
            }
            this.trans.rotation = Quaternion.Lerp(this.trans.rotation, quaternion, (Time.fixedDeltaTime * this.rotSpeed) * 1.5f);
        }
        else
        {
            // During a flee or dash it turns toward weirdDir and moves the transform directly
            // along its current forward, so the path curves while it turns.
            quaternion = Quaternion.LookRotation(this.weirdDir, this.trans.up);
            this.trans.rotation = Quaternion.Lerp(this.trans.rotation, quaternion, Time.fixedDeltaTime * this.rotSpeed);
            this.trans.position += (this.trans.forward * Time.fixedDeltaTime) * this.moveSpeed;
        }
    }

    public void Follow()
    {
        // Moving along the current forward through the rigidbody makes the body arc toward the
        // target instead of snapping to it.
        Quaternion quaternion = Quaternion.LookRotation(this.target.position - this.trans.position, this.trans.up);
        this.body.MoveRotation(Quaternion.Lerp(this.body.rotation, quaternion, Time.deltaTime * this.rotSpeed));
        this.body.MovePosition(this.body.position + ((this.trans.forward * Time.deltaTime) * this.moveSpeed));
    }

    [RPC]
    public void UpdateTarget(NetworkViewID newId)
    {
        // The id is kept even when no view with it exists here.
        this.targetId = newId;
        // A target already destroyed here leaves the old one.
        if (NetworkView.Find(this.targetId))
            this.target = NetworkView.Find(this.targetId).transform;
    }

    public void Straight()
    {
        // Spinning about the local y axis while moving forward traces a circle.
        this.trans.Rotate(new Vector3(0f, (this.rotSpeed * Time.deltaTime) * 5f, 0f));
        this.trans.Translate((Vector3.forward * Time.deltaTime) * this.moveSpeed);
        // Only the view owner schedules a target search, 10 to 20 seconds later and at most once
        // at a time.
        if (!(this.isAcquiring || !this.netView.isMine))
        {
            base.Invoke("AcquireNewTarget", UnityEngine.Random.Range(10f, 20f));
            this.isAcquiring = true;
        }
    }

    public void AcquireNewTarget()
    {
        // Picks the nearest "LFO" closer than 2500 units. If none is that close, the body dies,
        // which has effect only on the server. With no LFO objects at all it retries in 2 to 3
        // seconds, and isAcquiring stays true meanwhile.
        GameObject[] objArray = GameObject.FindGameObjectsWithTag("LFO");
        if (objArray.Length != 0)
        {
            int index;
            Transform[] transformArray = new Transform[objArray.Length];
            for (index = 0; index < objArray.Length; index++)
            {
                transformArray[index] = objArray[index].transform;
            }
            float closestDist = 2500f;
            int closestIndex = -1;
            for (index = 0; index < transformArray.Length; index++)
            {
                float dist = Vector3.Distance(transformArray[index].position, base.transform.position);
                if (dist < closestDist)
                {
                    closestDist = dist;
                    closestIndex = index;
                }
            }
            if (closestIndex != -1)
            {
                this.targetId = transformArray[closestIndex].networkView.viewID;
                // Clearing the flag lets Straight schedule another search if this target is later
                // lost.
                this.isAcquiring = false;
                this.target = NetworkView.Find(this.targetId).transform;
                if (this.netView.isMine)
                {
                    this.netView.RPC("UpdateTarget", RPCMode.Others, new object[] { this.targetId });
                    this.oldTarget = this.targetId;
                }
            }
            else
            {
                this.Die();
            }
        }
        else
        {
            base.Invoke("AcquireNewTarget", UnityEngine.Random.Range(2f, 3f));
        }
    }

    public void UpdatePos()
    {
        // The peer that owns the target's view broadcasts the authoritative position. With no
        // target the server does it. The call reschedules itself every 0.9 to 1.5 seconds either
        // way.
        if (this.target != null)
        {
            if (this.target.networkView.isMine)
            {
                this.netView.RPC("SetPos", RPCMode.Others, new object[] { this.trans.position, this.trans.rotation });
            }
        }
        else if (Network.isServer)
        {
            this.netView.RPC("SetPos", RPCMode.Others, new object[] { this.trans.position, this.trans.rotation });
        }
        base.Invoke("UpdatePos", UnityEngine.Random.Range(0.9f, 1.5f));
    }

    [RPC]
    public void SetPos(Vector3 npos, Quaternion nrot)
    {
        // Receivers snap to the sent pose with no smoothing.
        this.trans.position = npos;
        this.trans.rotation = nrot;
    }

    public IEnumerator Attack()
    {
        // In weird mode, after the cooldown, a random direction of length weirdDistance is applied
        // locally and on all other peers.
        if (this.doWeirdAttack)
        {
            if ((Time.time - this.lastAttack) >= this.attackWait)
            {
                this.lastAttack = Time.time;
                Vector3 weirdDir = UnityEngine.Random.onUnitSphere * this.weirdDistance;
                this.WrdAtck(weirdDir);
                this.netView.RPC("WrdAtck", RPCMode.Others, new object[] { weirdDir });
            }
            yield break;
        }
        // Normal mode stamps the cooldown, waits 0.1 s and checks the target again, then spawns
        // voidObj 20 units toward it. For example, a body at the origin with its target at
        // (0,0,100) spawns it at (0,0,20).
        if ((Time.time - this.lastAttack) < this.attackWait)
        {
            yield break;
        }
        this.lastAttack = Time.time;
        yield return new WaitForSeconds(0.1f);
        if (this.target == null)
        {
            yield break;
        }
        Vector3 dir = (this.target.position - this.trans.position).normalized;
        this.netView.RPC("NetAttack", RPCMode.Others, new object[] { this.trans.position + (dir * 20f) });
        this.NetAttack(this.trans.position + (dir * 20f));
    }

    [RPC]
    public void NetAttack(Vector3 pos)
    {
        UnityEngine.Object.Instantiate(this.voidObj, pos, Quaternion.identity);
    }

    [RPC]
    public void WrdAtck(Vector3 dir)
    {
        // weirdDir is a direction, not a destination: GoWrdDir looks along it and flies forward.
        this.weirdDir = dir;
        this.isWeirding = true;
        base.Invoke("FinishWrdAtck", this.weirdTime);
    }

    public void FinishWrdAtck()
    {
        // Every peer schedules this call through WrdAtck, but only the owner of this view picks
        // the facing and broadcasts DrNtAtk, so all peers spawn the void with the same pose.
        if (this.netView.isMine)
        {
            Quaternion quaternion;
            if (this.target != null)
            {
                quaternion = Quaternion.LookRotation(this.target.position - this.trans.position, this.trans.up);
            }
            else
            {
                quaternion = this.trans.rotation;
            }
            this.DrNtAtk(this.trans.position, quaternion);
            this.netView.RPC("DrNtAtk", RPCMode.Others, new object[] { this.trans.position, quaternion });
        }
    }

    [RPC]
    public void DrNtAtk(Vector3 pos, Quaternion rot)
    {
        UnityEngine.Object.Instantiate(this.voidObj, pos, rot);
        // Spawning also refreshes the cooldown and starts the wait phase, which FinishWait ends
        // after waitTime.
        this.lastAttack = Time.time;
        this.isWaiting = true;
        base.Invoke("FinishWait", this.waitTime);
    }

    public void FinishWait()
    {
        this.isWaiting = false;
        this.isWeirding = false;
    }

    public void ApplyDamage(Damage msg)
    {
        // A pId of -6 is ignored. A peer that does not own the view forwards the damage, as a
        // vector, to the owner. Only the owner subtracts health, clamps it at 0 and reports the
        // kill with -4.
        if (msg.pId != -6)
        {
            if (!this.netView.isMine)
            {
                this.netView.RPC("ApplyNetworkDamage", this.netView.owner, new object[] { msg.ToVector3() });
            }
            else
            {
                if (this.isInvincible)
                {
                    return;
                }
                this.health -= msg.amount;
                if (this.health <= 0f)
                {
                    this.health = 0f;
                    if (!this.isDieing)
                    {
                        this.isDieing = true;
                        scoreBoard.SendKill(msg.pId, -4);
                        this.Die();
                    }
                }
            }
        }
    }

    [RPC]
    public void ApplyNetworkDamage(Vector3 msg)
    {
        // Rebuilds the Damage from its vector form and runs it through the same owner path.
        this.ApplyDamage(new Damage(msg));
    }

    [RPC]
    public void ApplyNetworkPosDamage(Vector3 msg, Vector3 msgPos)
    {
        this.ApplyDamage(new Damage(msg, msgPos));
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        // The radius matches AcquireNewTarget's 2500-unit search limit.
        Gizmos.DrawWireSphere(base.transform.position, 2500f);
        Gizmos.DrawRay(base.transform.position, this.weirdDir);
    }
}
