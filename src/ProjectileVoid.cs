/*
 * Creates a short-lived damaging sphere with random size and timing. It grows from zero to maxSize
 * over life seconds, holds, shrinks back over life and is then destroyed. Every frame, each
 * collider on layerMask inside radius times the current scale receives damage scaled by the frame
 * time.
 */
using System;

[Serializable]
public class ProjectileVoid : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Only layer 19 is hit.
    /// </summary>
    public UnityEngine.LayerMask layerMask = 1 << 19;

    private UnityEngine.Transform trans;
    private float life;
    private bool scaleDown;
    public float radius = 10;
    private float maxSize;
    public float maxDamage = 10;
    private float timer;

    public void Start()
    {
        trans = transform;
        trans.localScale = UnityEngine.Vector3.zero;
        maxSize = UnityEngine.Random.Range(5f, 20f);
        life = UnityEngine.Random.Range(0.1f, 0.25f);
        timer = UnityEngine.Time.time;
        float wait = UnityEngine.Random.Range(1f, 3f);
        // With wait = 2 and life = 0.2, shrinking starts at 1.6 s, the scale reaches zero at 1.8 s
        // and the object is destroyed at 2.2 s.
        Invoke("DownScale", wait - life - life);
        UnityEngine.Object.Destroy(gameObject, life + wait);
    }

    public void DownScale()
    {
        scaleDown = true;
        timer = UnityEngine.Time.time;
    }

    public void Update()
    {
        trans.localScale = UnityEngine.Vector3.Lerp(UnityEngine.Vector3.zero, UnityEngine.Vector3.one * maxSize, (UnityEngine.Time.time - timer) / life);
        // The growth blend is clamped at maxSize, so once DownScale resets timer this second blend
        // overrides it.
        if (scaleDown)
            trans.localScale = UnityEngine.Vector3.Lerp(UnityEngine.Vector3.one * maxSize, UnityEngine.Vector3.zero, (UnityEngine.Time.time - timer) / life);

        // The scale multiplies the radius, so at maxSize 10 the damage reaches 100 units out.
        UnityEngine.Collider[] cols = UnityEngine.Physics.OverlapSphere(trans.position, radius * trans.localScale.x, layerMask);
        foreach (UnityEngine.Collider c in cols)
        {
            if (!c)
                continue;
            // maxDamage is a per-second rate.
            Damage hit = new Damage(maxDamage * UnityEngine.Time.deltaTime, -6, -6, trans.position);
            c.SendMessageUpwards("ApplyDamage", hit, UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnDrawGizmosSelected()
    {
        UnityEngine.Gizmos.color = UnityEngine.Color.red;
        UnityEngine.Gizmos.DrawWireSphere(transform.position, radius * transform.localScale.x);
    }

    public void Main() { }
}
