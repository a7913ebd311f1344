/*
 * Fires a beam that travels forward from its spawn point at 1500 units per second. The box
 * collider and the line renderer stretch back to that start point, so the whole swept path deals
 * damage. Damage and colour stay full for 2 s, then fall linearly to zero and clear over the next
 * 2 s, and the object is destroyed at 4 s. Anything inside the trigger gets ApplyDamage every
 * physics step, scaled by the frame time.
 */
using System;

[Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.BoxCollider))]
public class ProjectileRainBeam : UnityEngine.MonoBehaviour
{
    public float pId = -6;
    public float damage;

    private float origiDam;

    private UnityEngine.LineRenderer lineRender;
    private UnityEngine.BoxCollider coll;
    private UnityEngine.Vector3 startPos;
    private UnityEngine.Transform trans;

    public UnityEngine.Color startCol;
    private float startTime;

    public bool keepCol = true;

    public void Awake()
    {
        lineRender = (UnityEngine.LineRenderer)GetComponent(typeof(UnityEngine.LineRenderer));
        coll = (UnityEngine.BoxCollider)GetComponent(typeof(UnityEngine.BoxCollider));
        trans = transform;
    }

    public void Start()
    {
        UnityEngine.Object.Destroy(gameObject, 4f);
        startPos = trans.position;
        // Saves the starting damage, so the fade interpolates from the value set on the component.
        origiDam = damage;
        Invoke("StartFade", 2.0f);
    }

    public void StartFade()
    {
        keepCol = false;
    }

    public void Update()
    {
        if (keepCol)
            startTime = UnityEngine.Time.time;
        UnityEngine.Color lerpCol = UnityEngine.Color.Lerp(startCol, UnityEngine.Color.clear, (UnityEngine.Time.time - startTime) / 2);
        damage = UnityEngine.Mathf.Lerp(origiDam, 0, (UnityEngine.Time.time - startTime) / 2);
        lineRender.SetColors(lerpCol, lerpCol);
    }

    public void FixedUpdate()
    {
        trans.Translate(UnityEngine.Vector3.forward * 1500 * UnityEngine.Time.deltaTime);
        float distance = UnityEngine.Vector3.Distance(trans.position, startPos);
        UnityEngine.Vector3 size = coll.size;
        // The box length equals the distance travelled, and the centre moves back by half of it so
        // the box spans from the head to startPos. For example, after 0.1 s the length is 150 and
        // the centre z is -75.
        size.z = distance;
        coll.size = size;
        float z = coll.size.z / 2 * -1;
        UnityEngine.Vector3 center = coll.center;
        center.z = z;
        coll.center = center;
    }

    public void LateUpdate()
    {
        lineRender.SetPosition(1, X3d.LineDiv(trans.position, startPos, 0.99f));
        // Point 0 is the head of the beam and point 1 lies back toward the start point.
        lineRender.SetPosition(0, trans.position);
    }

    public void OnTriggerStay(UnityEngine.Collider other)
    {
        if (X3d.CheckCol(other.gameObject))
            return;
        if (other.gameObject.name != "Bounds")
            other.SendMessageUpwards("ApplyDamage", new Damage(damage * UnityEngine.Time.deltaTime, -6, -6, startPos), UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public void Main() { }
}
