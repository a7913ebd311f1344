/*
 * Drops chaff decoys for the owning player while PlayerInfos.chaff is set, limited to one burst
 * per chargeTime. Fire first redirects every registered missile locked onto rootTransform to a
 * freshly spawned networked chaff, then spawns plain chaff until five have been released, 0.1 s
 * apart.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class TechChaff : Tech
{
    public UnityEngine.GameObject chaffParticle;
    public float chargeTime = 2.9f;
    private bool isCharged = true;

    public void Start()
    {
        isCharged = true;
    }

    public void Update()
    {
        if (rootTransform.networkView.isMine)
            if (PlayerInfos.chaff)
                StartCoroutine(Fire());
    }

    public System.Collections.IEnumerator Fire()
    {
        if (isCharged)
        {
            isCharged = false;
            Invoke("Reload", chargeTime);
            // Counts the decoys left out of five. With two missiles locked, two are redirected and
            // three plain chaff follow; with more than five locked, the count drops below zero and
            // no plain chaff is spawned.
            int length = 5;
            foreach (UnityEngine.Transform missile in GameSetup.MissileTransforms())
            {
                // Assumes every registered missile transform carries a ProjectileFollow.
                ProjectileFollow follow = (ProjectileFollow)missile.GetComponent(typeof(ProjectileFollow));
                if (follow.targetTransform == rootTransform)
                {
                    length--;
                    // The local chaff and the remote spawn share this id, so NetworkView.Find in
                    // each peer's NetAwake resolves the same decoy.
                    UnityEngine.NetworkViewID id = UnityEngine.Network.AllocateViewID();
                    UnityEngine.GameObject chaff = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(chaffParticle, rootTransform.position, rootTransform.rotation);
                    chaff.networkView.viewID = id;
                    GameSetup.NetSpawnID("NetworkProjectiles/chaff", rootTransform.position, rootTransform.rotation, id);
                    follow.targetTransform = chaff.transform;
                    follow.targetNetId = id;
                    missile.networkView.RPC("NetAwake", UnityEngine.RPCMode.All, id);
                    yield return new UnityEngine.WaitForSeconds(0.1f);
                }
            }
            while (length > 0)
            {
                length--;
                // Plain chaff gets no shared id because no missile needs to find it.
                UnityEngine.Object.Instantiate(chaffParticle, rootTransform.position, rootTransform.rotation);
                GameSetup.NetSpawnObject("NetworkProjectiles/chaff", rootTransform.position, rootTransform.rotation);
                yield return new UnityEngine.WaitForSeconds(0.1f);
            }
            yield return null;
        }
        yield return null;
    }

    public void Reload()
    {
        isCharged = true;
    }

    public override void Main() { }
}
