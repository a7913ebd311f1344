/*
 * Runs a networked homing missile. Awake sets a weak forward push and registers the missile with
 * GameSetup, and 0.75 s after Start, ActivateThrust raises the thrust and arms the collision
 * trigger. When SetVals runs on the owner it schedules a 3 s self-destruct and sends the target's
 * view id to every peer through NetAwake, so each copy resolves the same targetTransform. Each
 * frame, every copy with a target steers toward it and detonates within 50 units. Kill runs once
 * per copy, and only the owner spawns the armed explosion, tells other peers to show theirs and
 * network-destroys the missile.
 */
using System;

[Serializable]
public class ProjectileMissile : ProjectileFollow
{
    public UnityEngine.Texture missileTex;
    public UnityEngine.Transform missileExplode;
    public TimeTrail trai;

    private UnityEngine.NetworkView netView;
    private UnityEngine.ConstantForce conForce;

    /// <summary>
    /// Stays false until ActivateThrust, so contacts during the first 0.75 s of the launch never
    /// detonate the missile.
    /// </summary>
    private bool canTrigger = false;

    private float damageAmount = 20f;

    /// <summary>
    /// Copied into the owner's ExplosionDamage when the missile explodes.
    /// </summary>
    public float playerSpawner = -7;

    /// <summary>
    /// Follow, OnTriggerEnter, DelayKill and SuperKill can all start Kill, and this flag makes only
    /// the first of them do anything.
    /// </summary>
    private bool isKilling = false;

    public void Awake()
    {
        conForce = (UnityEngine.ConstantForce)GetComponent(typeof(UnityEngine.ConstantForce));
        UnityEngine.Vector3 force = conForce.relativeForce;
        // A relative force of 1 along z only drifts the missile forward until ActivateThrust sets
        // 35.
        force.z = 1;
        conForce.relativeForce = force;
        netView = networkView;
        // Registers the missile so TechChaff can find it through GameSetup.MissileTransforms;
        // OnDisable removes it again.
        GameSetup.AddMissile(transform);
    }

    public void Start()
    {
        Invoke("ActivateThrust", 0.75f);
        // Remote copies are only cleaned up locally, 4 s after Start, which is later than the
        // owner's 3 s DelayKill plus the 0.25 s explosion wait.
        if (!netView.isMine)
            UnityEngine.Object.Destroy(gameObject, 4f);
    }

    public void SetVals()
    {
        netView = networkView;
        if (netView.isMine)
        {
            // Caps the owner's flight at 3 s before Kill starts.
            StartCoroutine(DelayKill());
            if (targetTransform)
            {
                // Reading viewID fails when the target has no NetworkView, and the catch then
                // sends unassigned, so FindId on the receivers leaves their target unset.
                try
                {
                    UnityEngine.NetworkView targetView = targetTransform.networkView;
                    targetNetId = targetView.viewID;
                }
                catch (Exception)
                {
                    targetNetId = UnityEngine.NetworkViewID.unassigned;
                }
            }
            // RPCMode.All includes the sender, so the owner also runs NetAwake and FindId with the
            // same id.
            netView.RPC("NetAwake", UnityEngine.RPCMode.All, targetNetId);
        }
    }

    public System.Collections.IEnumerator DelayKill()
    {
        yield return new UnityEngine.WaitForSeconds(3.0f);
        StartCoroutine(Kill());
    }

    public override void SuperKill()
    {
        StartCoroutine(Kill());
    }

    public System.Collections.IEnumerator Kill()
    {
        if (!isKilling)
        {
            isKilling = true;
            if (netView.isMine)
            {
                // Other peers only get a visual explosion through InstantiateExplode; only the
                // owner's explosion gets isMine and playerSpawner.
                netView.RPC("InstantiateExplode", UnityEngine.RPCMode.Others, transform.position);
                UnityEngine.Transform explode = (UnityEngine.Transform)UnityEngine.Object.Instantiate(missileExplode, transform.position, UnityEngine.Quaternion.identity);
                explode.GetComponent<ExplosionDamage>().playerSpawner = playerSpawner;
                explode.GetComponent<ExplosionDamage>().isMine = true;
                // Keeps the missile alive for 0.25 s after the explosion appears, then destroys it
                // over the network.
                yield return new UnityEngine.WaitForSeconds(0.25f);
                UnityEngine.Network.Destroy(gameObject);
                UnityEngine.Network.RemoveRPCs(networkView.owner, NetX.projGroup);
            }
            yield return null;
        }
        yield return null;
    }

    [UnityEngine.RPC]
    public void InstantiateExplode(UnityEngine.Vector3 pos)
    {
        UnityEngine.Object.Instantiate(missileExplode, pos, UnityEngine.Quaternion.identity);
    }

    [UnityEngine.RPC]
    public void NetAwake(UnityEngine.NetworkViewID targetId)
    {
        targetNetId = targetId;
        FindId();
    }

    public void FindId()
    {
        // An unassigned id, or a target already destroyed here, leaves targetTransform as it
        // was, which is null on remote copies, so they fly straight.
        if (targetNetId != UnityEngine.NetworkViewID.unassigned && UnityEngine.NetworkView.Find(targetNetId))
            targetTransform = UnityEngine.NetworkView.Find(targetNetId).transform;
    }

    public void Update()
    {
        // Owner and remote copies behave the same: they home in when a target is resolved.
        if (netView.isMine)
            if (targetTransform)
                Follow();
            else
                Straight();
        else
            if (targetTransform)
                Follow();
            else
                Straight();
    }

    public void Follow()
    {
        UnityEngine.Quaternion rot = UnityEngine.Quaternion.LookRotation(targetTransform.position - transform.position, transform.up);
        // The blend factor is deltaTime × 30, so at 60 fps it is 0.5 and the nose turns halfway to
        // the target each frame; at 30 fps or slower it reaches 1 and snaps straight on.
        transform.rotation = UnityEngine.Quaternion.Lerp(transform.rotation, rot, UnityEngine.Time.deltaTime * 30);
        // Notifies the target every frame while it is followed; targets without a BeenLocked
        // handler are skipped silently.
        targetTransform.SendMessage("BeenLocked",UnityEngine.SendMessageOptions.DontRequireReceiver);
        float distance = UnityEngine.Vector3.Distance(transform.position, targetTransform.position);
        // A proximity fuse of 50 units; on non-owner copies Kill only sets isKilling.
        if (distance < 50)
            StartCoroutine(Kill());
    }

    public void Straight()
    {

    }

    public void ActivateThrust()
    {
        UnityEngine.Vector3 force = conForce.relativeForce;
        force.z = 35;
        conForce.relativeForce = force;
        // The trail, the sound and trigger arming all start together with the full thrust.
        trai.emit = true;
        canTrigger = true;
        audio.Play();
    }

    public void OnGUI()
    {
        if (!PlayerInfos.IsLFO())
            return;
        UnityEngine.Vector3 position = GameSetup.currentPlayerCamera.WorldToScreenPoint(transform.position);
        // z is the depth in front of the player camera, so the marker only appears between 50 and
        // 2000 units ahead and never for points behind the camera.
        if (position.z < 50 || position.z > 2000)
            return;
        position = EGUI.ScreenToGUI(position);
        UnityEngine.Vector2 location = new UnityEngine.Vector2(position.x, position.y);
        // Draws the texture at its native size, shifted 9 px left and 22 px up from the projected
        // point.
        UnityEngine.GUI.Label(new UnityEngine.Rect(location.x - 9, location.y - 22, missileTex.width, missileTex.height), missileTex);
    }

    public void OnTriggerEnter(UnityEngine.Collider other)
    {
        string name = other.gameObject.name;
        // Flying through a "cloud" collider drops the lock, so from then on Update no longer calls
        // Follow.
        if (name == "cloud")
            targetTransform = null;
        else
        {
            // Colliders for which X3d.CheckCol returns true are ignored completely.
            if (X3d.CheckCol(other.gameObject))
                return;
            // "Bounds" colliders never detonate the missile, and any other collider only does so
            // after thrust has armed it.
            if (name != "Bounds" && canTrigger)
                StartCoroutine(Kill());
        }
    }

    public void OnDisable()
    {
        GameSetup.RemoveMissile(transform, 0.0f);
    }

    public override void Main() { }
}
