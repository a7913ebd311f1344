/*
 * On start, gives one relative force of direction × randomRange; with useRandom, the multiplier is
 * first redrawn within ±randomRange.
 */
using UnityEngine;

[System.Serializable]
public class Push : MonoBehaviour {
	public Vector3 direction;
	public ForceMode forceType;
	public bool useRandom = false;
	public float randomRange = 1;

	public void Start ()
	{
		if(useRandom)
		{
		randomRange = Random.Range(randomRange * -1, randomRange);
		}
		rigidbody.AddRelativeForce (direction * randomRange, forceType);
	}
}
