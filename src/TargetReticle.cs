/*
 * Aims a fire-target transform along this object's forward axis and hands it to parent scripts
 * once, through SetFireTarget in Awake.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TargetReticle : MonoBehaviour
{

    public Transform firetarget;

    public Texture reticle;

    private RaycastHit hit;

    private Vector2 reticle_pos;

    public LayerMask layerMask;

    public TargetReticle()
    {
    }

    public void Awake()
    {
        SendMessageUpwards("SetFireTarget", firetarget);
    }

    public void Update()
    {
        // The ray starts 60 units ahead, reaches 3000 units and hits only layerMask layers.
        // Vector3.Lerp clamps t to 1, so the target moves straight to the hit point or, with no
        // hit, to 3000 units ahead.
        Ray ray = new Ray(transform.position + transform.forward * 60, transform.forward);
        if (Physics.Raycast(ray, out hit, 3000f, (int)layerMask))
            firetarget.position = Vector3.Lerp(firetarget.position, hit.point, 5f);
        else
            firetarget.position = Vector3.Lerp(firetarget.position, transform.position + transform.forward * 3000f, 5f);
    }

    public void OnGUI()
    {
        if (!PlayerInfos.IsLFO())
        {
        }
    }

    public void Main()
    {
    }
}
