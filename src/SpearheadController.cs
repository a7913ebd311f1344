/*
 * Each frame, draws a debug ray up from the body's center of mass. It runs FlightMode when carMom
 * is set and controlState is 1 or 2, and otherwise applies TraparDamage when the player is out of
 * bounds.
 */
using System;
using UnityEngine;

[Serializable]
public class SpearheadController : LFOController
{

    public SpearheadController()
    {
    }

    public override void Update()
    {
        Debug.DrawRay(transform.TransformPoint(rigidbody.centerOfMass), Vector3.up * 3f);
        if (PlayerInfos.carMom)
        {
            if (controlState == 1)
            {
                FlightMode();
                return;
            }

            if (controlState == 2)
            {
                FlightMode();
                return;
            }
        }

        if (PlayerInfos.OutOfBounds())
            TraparDamage();
    }

    public override void Main()
    {
    }
}
