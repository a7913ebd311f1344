/*
 * A base class for tech add-ons that holds the owning root transform.
 */
using System;

[Serializable]
public class Tech : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform rootTransform;
    public Tech() { }
    public virtual void Main() { }
}
