/*
 * Registers and spawns AntiBody objects, with the server as the only spawner. SpawnBody loads a
 * prefab, places it near a random "LFO", gives it a random tint and scale, allocates a view id,
 * records an Antis entry and broadcasts NetSpawnBody so clients build matching copies. A client
 * that starts late calls GetBodies and receives the recorded bodies. AntiBody.Die calls
 * DestroyBody to drop its entry, and DestroyAllBodies network-destroys every recorded body and
 * resets the list.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Holds the spawn parameters the server replays to a late-joining client through GetBodies.
/// </summary>
[Serializable]
public class Antis
{
    public AntiBody body;
    public Transform trans;
    public NetworkViewID id;
    public Quaternion col;
    public float size;
    public string spawnString;

    public Antis(AntiBody newbody, NetworkViewID newid, string str)
    {
        this.body = newbody;
        this.trans = this.body.transform;
        this.id = newid;
        this.spawnString = str;
    }
}

[Serializable]
public class AntiBodyGod : MonoBehaviour
{
    private NetworkView netView;
    public string[] bodyNames;
    public Array bodies = new Array();

    public void Awake()
    {
        this.netView = this.networkView;
    }

    public void Start()
    {
        if (!Network.isServer)
        {
            this.netView.RPC("GetBodies", RPCMode.Server, new object[0]);
        }
    }

    [RPC]
    public IEnumerator GetBodies(NetworkMessageInfo info)
    {
        // Walks a copy, as bodies come and go while this runs; one destroyed meanwhile is not sent.
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(new Array(this.bodies));
        while (enumerator.MoveNext())
        {
            // Yields between entries spread the replies over frames.
            Antis antiBody = (Antis) RuntimeServices.Coerce(enumerator.Current, typeof(Antis));
            yield return null;
            if (antiBody.trans)
            {
                this.netView.RPC("NetSpawnBody", info.sender, new object[] { antiBody.id, antiBody.trans.position, antiBody.spawnString, antiBody.col, antiBody.size });
            }
            UnityRuntimeServices.Update(enumerator, antiBody);
            yield return null;
        }
    }

    public void SpawnBody(string bodyName)
    {
        if (Network.isServer)
        {
            // Refuses once the list holds 70 or more entries.
            if (this.bodies.length > 69)
            {
                DebugConsole.LogMessage("Not going to spawn the antibody, cause there are 70 or more in the array");
            }
            else
            {
                GameObject[] objArray = GameObject.FindGameObjectsWithTag("LFO");
                Transform targetLfo = null;
                if (objArray.Length != 0)
                {
                    targetLfo = objArray[UnityEngine.Random.Range(0, objArray.Length)].transform;
                }
                // The spawn point is 250 units from the LFO in a random direction in its local
                // space, so the LFO's scale and rotation apply. With no LFO, the body spawns at
                // the world origin with no target.
                Vector3 position = targetLfo ? targetLfo.TransformPoint(UnityEngine.Random.onUnitSphere * 250f) : Vector3.zero;
                Vector3 colorVec = new Vector3(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
                // Dim colours are brightened to length 1.5. For example, (0.2,0.3,0.2) sums to 0.7
                // and becomes about (0.73,1.09,0.73).
                if (((colorVec.x + colorVec.y) + colorVec.z) < 1.5f)
                {
                    colorVec.Normalize();
                    colorVec *= 1.5f;
                }
                // The colour travels as a quaternion with w set to 1, both to SetColorQuat and in
                // the NetSpawnBody RPC.
                Quaternion colorQuat = new Quaternion(colorVec.x, colorVec.y, colorVec.z, 1f);
                GameObject original = (GameObject) Resources.Load("AntiBodies/" + bodyName);
                GameObject spawned = (GameObject) UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
                UnityRuntimeServices.Invoke(spawned.GetComponent(typeof(ColorMesh)), "SetColorQuat", new object[] { colorQuat }, typeof(MonoBehaviour));
                AntiBody body = (AntiBody) spawned.GetComponent(typeof(AntiBody));
                body.god = this;
                if (targetLfo)
                {
                    body.targetId = targetLfo.networkView.viewID;
                }
                // The id is assigned before the broadcast, so clients bind their copies to the
                // same view.
                NetworkViewID viewId = Network.AllocateViewID();
                spawned.networkView.viewID = viewId;
                Antis antis = new Antis(body, viewId, bodyName) {
                    col = colorQuat,
                    size = UnityEngine.Random.Range(0.8f, 1.5f)
                };
                spawned.transform.localScale = Vector3.one * antis.size;
                this.bodies.Add(antis);
                this.netView.RPC("NetSpawnBody", RPCMode.Others, new object[] { viewId, position, antis.spawnString, colorQuat, antis.size });
            }
        }
    }

    [ContextMenu("Spawn Antibody")]
    public void SpawnRandom()
    {
        // Subtracting 0.1 before truncating keeps the index below the length. With 4 names the
        // maximum is 3.9, which becomes 3.
        string bodyName = this.bodyNames[(int) UnityEngine.Random.Range(0f, this.bodyNames.Length - 0.1f)];
        this.SpawnBody(bodyName);
    }

    [ContextMenu("Spawn Flower")]
    public void SpawnFlower()
    {
        this.SpawnBody("flower");
    }

    [ContextMenu("Spawn Jelly")]
    public void SpawnJelly()
    {
        this.SpawnBody("jelly");
    }

    [ContextMenu("Spawn Shovel")]
    public void SpawnShove()
    {
        this.SpawnBody("shovel");
    }

    [ContextMenu("Spawn Tentacles")]
    public void SpawnTent()
    {
        this.SpawnBody("tentacles");
    }

    [RPC]
    public void NetSpawnBody(NetworkViewID newid, Vector3 newpos, string str, Quaternion ncol, float nsize, NetworkMessageInfo info)
    {
        // Only a sender equal to Network.connections[0] is accepted; anything else is logged and
        // ignored. The client copy gets no god or target here, since AntiBody.Start requests the
        // target.
        if (info.sender != Network.connections[0])
        {
            DebugConsole.LogWarning("some client just tried to spawn an antibody");
        }
        else
        {
            GameObject spawned = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("AntiBodies/" + str, typeof(GameObject)), newpos, Quaternion.identity);
            UnityRuntimeServices.Invoke(spawned.GetComponent(typeof(ColorMesh)), "SetColorQuat", new object[] { ncol }, typeof(MonoBehaviour));
            spawned.networkView.viewID = newid;
            spawned.transform.localScale = Vector3.one * nsize;
        }
    }

    public void DestroyBody(NetworkViewID id)
    {
        // Removes the first matching entry. An empty list returns silently, and an id not found is
        // logged as an error.
        if (this.bodies.length != 0)
        {
            for (int i = 0; i < this.bodies.length; i++)
            {
                if (((Antis) this.bodies[i]).id == id)
                {
                    this.bodies.RemoveAt(i);
                    return;
                }
            }
            DebugConsole.LogError("Could not find the entry for antibody viewid " + id);
        }
    }

    public void DestroyAllBodies()
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.bodies);
        while (enumerator.MoveNext())
        {
            Antis antis = (Antis) RuntimeServices.Coerce(enumerator.Current, typeof(Antis));
            // QDie does not call back into DestroyBody, so the list is not changed while being
            // enumerated.
            antis.body.QDie();
            UnityRuntimeServices.Update(enumerator, antis);
        }
        this.bodies = new Array();
    }
}
