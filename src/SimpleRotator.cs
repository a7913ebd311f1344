/*
 * Each frame orbits rotateObj around centerObj's position, about the rotAngle axis, at rotSpeed
 * degrees per second.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class SimpleRotator : MonoBehaviour
{
    public Transform centerObj;

    public Transform rotateObj;

    public Vector3 rotAngle;

    public float rotSpeed;

    public virtual void Update()
    {
        rotateObj.RotateAround(centerObj.position, rotAngle, rotSpeed * Time.deltaTime);
    }

    public virtual void Main()
    {
    }
}
