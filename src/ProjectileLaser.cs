/*
 * Drives a laser that extends from ejectPoint at 750 units per second. Each frame it damages every
 * collider whose bounds pass a test against four planes built around the area swept since the
 * previous frame. The LaserTrail component supplies the colours, and its start colour blends to
 * its end colour over 1 s. The laser lives 1.5 s from startTime; ContinueFire resets that time, so
 * repeated calls keep it alive while castDistance keeps growing.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileLaser : MonoBehaviour
{
	private LaserTrail trailScript;
	private Transform trans;
	private float castDistance = 0;
	public Transform ejectPoint;
	private Vector3 lastTransPosition;
	public float pId = -6;
	public int damage;
	private Plane[] collTriangle;
	private Color startColor;
	private float startTime;
	public void Awake ()
	{
		trailScript = (LaserTrail)GetComponent (typeof(LaserTrail));
		trailScript.endTransform = ejectPoint;
		trans = transform;
		collTriangle = new Plane[4];
		startColor = trailScript.startColor;
	}

	public void Start ()
	{
		trailScript.endTransform = ejectPoint;
		startTime = Time.time;
		lastTransPosition = trans.position;
	}
	
	public void Update ()
	{
		// Destroy takes effect at the end of the frame, so the rest of this Update still runs.
		if (Time.time - startTime >= 1.5f)
			Destroy (gameObject);
		castDistance += 750 * Time.deltaTime;
		// The tip is recomputed from ejectPoint each frame, so the laser follows the muzzle as it
		// moves.
		trans.position = ejectPoint.position + ejectPoint.forward * castDistance;
		Vector3 upperTipPoint = trans.position;
		// A point a quarter unit above the tip gives the swept region its thickness.
		upperTipPoint += trans.up / 4;
		// The planes pass through ejectPoint, the previous tip, the current tip and the raised
		// tip.
		collTriangle[0] = new Plane (ejectPoint.position, lastTransPosition, trans.position);
		collTriangle[1] = new Plane (ejectPoint.position, trans.position, upperTipPoint);
		collTriangle[2] = new Plane (ejectPoint.position, upperTipPoint, lastTransPosition);
		collTriangle[3] = new Plane (upperTipPoint, trans.position, lastTransPosition);

		// The divisor of 1 means the blend completes in one second and restarts whenever
		// ContinueFire resets startTime.
		trailScript.startColor = Color.Lerp (startColor, trailScript.endColor, (Time.time - startTime) / 1);
		Debug.DrawLine (ejectPoint.position, trans.position, Color.white);
		Debug.DrawLine (ejectPoint.position, upperTipPoint, Color.blue);
		Debug.DrawLine (trans.position, lastTransPosition, Color.white);
		Debug.DrawLine (upperTipPoint, lastTransPosition, Color.white);
		Debug.DrawLine (upperTipPoint, trans.position, Color.green);
		Debug.DrawLine (ejectPoint.position, lastTransPosition, Color.red);
		
		// A 1500-radius sphere around the swept triangle collects candidates, and the plane test
		// narrows them.
		foreach (Collider hit_col in Physics.OverlapSphere(X3d.TriangleCenter(ejectPoint.position, trans.position, lastTransPosition), 1500))
		{
			if (GeometryUtility.TestPlanesAABB(collTriangle, hit_col.bounds))
			{
				// Damage is scaled by frame time times 10. For example, damage 30 at 60 fps deals
				// 5 per frame to each collider that passes the test.
				hit_col.gameObject.SendMessageUpwards ("ApplyDamage", new Damage (damage * Time.deltaTime * 10, pId, PlayerInfos.playerTeam, ejectPoint.position), SendMessageOptions.DontRequireReceiver);
			}
		}
		// Saved for the next frame's swept region.
		lastTransPosition = trans.position;
	}
	public void ContinueFire ()
	{
		startTime = Time.time;
	}
	
}
