/*
 * Flies a networked beam forward and stretches a trigger box and a line back to where it started,
 * dealing contact damage that fades to zero after a two-second delay. Start spawns the extras and
 * schedules removal: the owner removes it across the network at 4 s, and other copies destroy
 * themselves locally at 4.5 s. Update fades colour and damage together, FixedUpdate moves the beam
 * and resizes its collider, and LateUpdate redraws the line. Only the owner sends damage.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileBeamLaser : MonoBehaviour
{
	public float pId = -6;
	public float damage;
	private float origiDam;
	public Transform ejectPoint;
	public Transform extras;
	private LineRenderer lineRender;
	private TrailRenderer trailRender;
	private BoxCollider coll;
	private Vector3 startPos;
	private Transform trans;
	public Color startCol;
	private float startTime;
	private float trailTime;
	public bool keepCol = true;
	public void Awake ()
	{
		lineRender = (LineRenderer)GetComponent (typeof(LineRenderer));
		trailRender = (TrailRenderer)GetComponent (typeof(TrailRenderer));
		coll = (BoxCollider)GetComponent (typeof(BoxCollider));
		trans = transform;
	}

	public void Start ()
	{
		Instantiate (extras, trans.position, trans.rotation);
		if (networkView.isMine)
			Invoke ("Kill", 4);
		else
			Destroy (gameObject, 4.5f);
		startPos = trans.position;
		trailTime = Time.time;	
		origiDam = damage;
		Invoke ("StartFade", 2);
	}
	
	public void Kill ()
	{
		Network.Destroy (gameObject);
		Network.RemoveRPCs (networkView.owner, NetX.projGroup);
	}
	
	public void StartFade ()
	{
		keepCol = false;
	}
	
	public void Update ()
	{
		// The trail's lifetime equals the beam's age plus 0.1 s, so the trail spans the whole path
		// flown so far.
		trailRender.time = Time.time - trailTime + 0.1f;
		// While keepCol is true, startTime tracks the current time and the fade factor stays 0.
		// After StartFade at 2 s, the factor climbs to 1 over two seconds, so 1 s into the fade
		// both colour and damage are at half.
		if(keepCol)
			startTime = Time.time;
		Color newCol = Color.Lerp (startCol, Color.clear, (Time.time - startTime) / 2);
		damage = Mathf.Lerp(origiDam, 0, (Time.time - startTime) / 2);
		lineRender.SetColors(newCol, newCol);
	}
	public void FixedUpdate()
	{
		// Moves 1500 units per second along local forward.
		trans.Translate (Vector3.forward * 1500 * Time.deltaTime);
		float amount = Vector3.Distance(trans.position, startPos);
		// Sets the box depth to the distance travelled. Centring it at minus half that depth makes
		// it reach from the head back to startPos.
		Vector3 colSize = coll.size; colSize.z = amount;
		coll.size = colSize;
		float offsetLineDist = coll.size.z / 2 * -1;
		Vector3 center = coll.center; center.z = offsetLineDist;
		coll.center = center;
	}

	public void LateUpdate ()
	{
		lineRender.SetPosition (1, X3d.LineDiv (trans.position, startPos, 0.99f));
		// Index 0 of the line is the beam's head, and index 1 lies toward startPos.
		lineRender.SetPosition (0, trans.position);
	}
	
	public void OnTriggerStay(Collider other)
	{
		if (!networkView.isMine)
		return;
		
		if (X3d.CheckCol (other.gameObject))
			return;
			
		// Colliders named "Bounds" take no damage. Damage is scaled by frame time times 50, so the
		// total dealt per second does not depend on frame rate.
		if (other.gameObject.name != "Bounds")
			other.SendMessageUpwards ("ApplyDamage", new Damage (damage * Time.deltaTime * 50, pId, PlayerInfos.playerTeam, -7, startPos), SendMessageOptions.DontRequireReceiver);
	}
}
