/*
 * Each frame, offsets the object's local position from where it started by a SmoothRandom vector
 * scaled per axis by range, passing the cFrac values only when customMultifractal is set.
 */
using UnityEngine;

[System.Serializable]
public class SmoothRandomPosition : MonoBehaviour {
	
	public float speed = 1.0f;
	public Vector3 range = new Vector3(1.0f, 1.0f, 1.0f);
	public bool customMultifractal = false;
	
	public float cFrac1 = 15.73f;
	public float cFrac2 = 63.94f;
	public float cFrac3 = 0.2f;
	public float cFracC = 0.58f;
	
	private Perlin noise = new Perlin();
	private Vector3 position;
	
	public void Start() {
		// Captures the base position once so the offsets never accumulate.
		position = transform.localPosition;
	}
	
	public void Update() {
		if (!customMultifractal)
			transform.localPosition = position + Vector3.Scale(SmoothRandom.GetVector3(speed), range);
		else
			transform.localPosition = position + Vector3.Scale(SmoothRandom.GetVector3(speed, cFrac1, cFrac2, cFrac3, cFracC), range);
	}
	
}
