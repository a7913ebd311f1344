using System;
using UnityEngine;

[Serializable]
public class SpearheadController : LFOController
{

    public SpearheadController()
    {
    }

    /// <summary>
    /// While carMom is set, control states 1 and 2 both fly and skip the out-of-bounds damage
    /// check.
    /// </summary>
    public override void Update()
    {
        SpearheadController spearheadController = this;
        Debug.DrawRay(transform.TransformPoint(rigidbody.centerOfMass), Vector3.up * 3f);
        if (PlayerInfos.carMom)
        {
            if (controlState == 1)
            {
                spearheadController.FlightMode();
                return;
            }

            if (controlState == 2)
            {
                spearheadController.FlightMode();
                return;
            }
        }

        if (PlayerInfos.OutOfBounds())
            spearheadController.TraparDamage();
    }

    public override void Main()
    {
    }
}
