/*
 * Subclass of LFOCar that adds only an empty Main.
 */
using System;
using UnityEngine;

[Serializable]
public class SpearheadCar : LFOCar
{

    public SpearheadCar()
    {
    }

    public override void Main()
    {
    }
}
