/*
 * Deletes the root's HUDLFOName component at start, then removes itself.
 */
using System;

[Serializable]
public class TechNoHud : Tech
{
    public void Start()
    {
        UnityEngine.Object.Destroy(rootTransform.GetComponent(typeof(HUDLFOName)));
        UnityEngine.Object.Destroy(this);
    }

    public override void Main() { }
}
