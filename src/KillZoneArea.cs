using UnityEngine;

[System.Serializable]
public class KillZoneArea : KillZone
{
	//this is for checking against a defined area, and should cover the large majority of player out conditions.
	public bool insideState = false;
	public bool outsideState = false;
	public bool defaultState = false;
	public float radius = 500;
	public bool checkInside = true;
	public bool checkOutside = false;
	private Transform trans;
	public LayerMask layerMask = 524288;
	
	private Collider[] coll;
	
	public void Awake()
	{
		// cached once so each poll skips the transform lookup
		trans = transform;
	}
	
	// called periodically from the killzonegod. returns whether the player should be killed
	public override bool CheckArea()
	{
		coll = Physics.OverlapSphere(trans.position, radius, layerMask);
		// any hit on the masked layers counts as inside; when the matching check flag is off,
		// defaultState wins
		if((coll.Length > 0) && checkInside)
			return insideState;
		else if((coll.Length == 0) && checkOutside)
			return outsideState;
		else return defaultState;
	}
	
	public void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position, radius);
	}
}
