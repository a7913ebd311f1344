/*
 * Holds six attachment transforms and a bow-shock renderer for a vehicle. SetVehicleModel
 * reparents the six transforms onto the children named tAtch1 to tAtch6 that deepSearch.Find
 * locates in the new model. Update turns the bow shock to face away from the rigidbody's velocity.
 * It flickers white while the last value given to SetYVelocity exceeds 200, and otherwise fades to
 * clear.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SpearheadTrapar : MonoBehaviour
{

    public Transform t1;

    public Transform t2;

    public Transform t3;

    public Transform t4;

    public Transform t5;

    public Transform t6;

    public Renderer bowShock;

    private Transform bowShockTrans;

    private Rigidbody body;

    private float zVeloc;

    public SpearheadTrapar()
    {
    }

    public void Awake()
    {
        bowShock.enabled = true;
        bowShockTrans = bowShock.transform;
        body = rigidbody;
    }

    public void SetVehicleModel(Transform newVeh)
    {
        X3d.QuickParent(t1, deepSearch.Find(newVeh, "tAtch1"));
        X3d.QuickParent(t2, deepSearch.Find(newVeh, "tAtch2"));
        X3d.QuickParent(t3, deepSearch.Find(newVeh, "tAtch3"));
        X3d.QuickParent(t4, deepSearch.Find(newVeh, "tAtch4"));
        X3d.QuickParent(t5, deepSearch.Find(newVeh, "tAtch5"));
        X3d.QuickParent(t6, deepSearch.Find(newVeh, "tAtch6"));
    }

    public void Update()
    {
        Vector3 backward = -body.velocity.normalized;
        // A zero velocity would give LookRotation a zero vector, so Vector3.one is used.
        if (backward == Vector3.zero)
            backward = Vector3.one;

        Quaternion facing = Quaternion.LookRotation(backward);
        bowShockTrans.rotation = Quaternion.Lerp(bowShockTrans.rotation, facing, 0.25f);
        if (zVeloc > 200)
        {
            bowShock.material.color = Color.Lerp(bowShock.material.color, new Color(1f, 1f, 1f, UnityEngine.Random.value), Time.deltaTime * 10);
            bowShock.enabled = true;
        }
        else
            bowShock.material.color = Color.Lerp(bowShock.material.color, Color.clear, Time.deltaTime * 5);
    }

    public void SetYVelocity(float state)
    {
        zVeloc = state;
    }

    public void Main()
    {
    }
}
