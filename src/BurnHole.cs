using System;
using UnityEngine;

[Serializable]
public class BurnHole : MonoBehaviour
{
	public Renderer insideMesh;
	public Renderer outsideMesh;
	public Color lfoCol;
	private float time;
	public float burnTime;
	public GameObject shockwave;
	private Transform trans;

	public BurnHole()
	{
		burnTime = 1.5f;
	}

	// Start is called once before the first execution of Update when this script is first enabled
	public virtual void Start()
	{
		outsideMesh.material.color = lfoCol;
		time = Time.time;
		trans = transform;
		Instantiate(shockwave, trans.position + trans.forward, trans.rotation);
	}

	// Update is called once per frame
	public virtual void Update()
	{
		// X and Y scale grow from 0 to 0.75 over burnTime seconds while Z stays 1. Clamping holds
		// the scale at 0.75 once burnTime has passed.
		trans.localScale = Mathfx.Vec3Sinerp(new Vector3(0, 0, 1), new Vector3(0.75f, 0.75f, 1), Mathf.Clamp01((Time.time - time) / burnTime));

		// Spins at 45 degrees per second, only while the burn is still growing.
		if (Mathf.Clamp01((Time.time - time) / burnTime) < 1) trans.Rotate(new Vector3(0, 0, 45) * Time.deltaTime);
	}

	public virtual void Main() { }
}
