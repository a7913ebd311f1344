/*
 * Exposes a movement space and an axis for the Inspector; Update has no body.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class SimpleBump : MonoBehaviour
{
    public Space moveType = Space.Self;

    public Vector3 axis;

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
