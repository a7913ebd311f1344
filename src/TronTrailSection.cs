/*
 * One trail sample: world position, up and drift directions, timestamp, visibility and splash
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class TronTrailSection {
	public Vector3 point;
	public Vector3 upDir ;
	public Vector3 driftDir ;
	public float time ;
	public float drawSection = 0;
	public bool splash = false;
	public bool negSplash = false;
}
