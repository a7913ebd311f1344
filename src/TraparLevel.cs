/*
 * A zone test that asks whether any collider on the mask lies within radius of this object. The
 * matching state flag is returned, or defaultState when the enabled checks do not apply.
 */
using UnityEngine;

[System.Serializable]
public class TraparLevel : TraparZone {

	//Semantics
	public bool insideState = false;
	public bool outsideState = false;
	public bool defaultState = false;
	
	public float radius = 500;
	
	public bool checkInside  = true;
	public bool checkOutside  = false;
	
	private Transform trans;
	/// <summary>
	/// Layer 19 by default.
	/// </summary>
	public LayerMask layerMask = (1 << 19);
	
	private Collider[] coll;
	
	void Awake()
	{
		trans = transform;	
	}
	
	public override bool CheckArea()
	{
		coll = Physics.OverlapSphere(trans.position ,radius , layerMask);
		// Example: with checkInside on and checkOutside off, an empty sphere skips both branches
		// and returns defaultState.
		if(coll.Length != 0 && checkInside) return insideState;
		else if (coll.Length ==0 && checkOutside) return outsideState;
		return defaultState;
	}
	
	/// <summary>
	/// Shows the test sphere in the editor when the object is selected.
	/// </summary>
	public void OnDrawGizmosSelected()
	{
	  Gizmos.color=Color.white;
	  Gizmos.DrawWireSphere(transform.position,radius); 
	}
}
