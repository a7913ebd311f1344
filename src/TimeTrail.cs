// The game's timed trail (a missile's smoke): while emit is on, the path the object flies is
// recorded as points that each last lifeTime seconds.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TimeTrail : MonoBehaviour
{
	// Off until the owner turns it on (the missile does when its thrust starts).
	public bool emit = false;

	public float lifeTime = 1f;

	// A new point is laid once the object has moved this far from the last one.
	public float minVertexDistance = 1f;

	private List<Vector3> points = new List<Vector3>();

	private List<float> times = new List<float>();

	public virtual void Update()
	{
		while (times.Count > 0 && Time.time - times[0] > lifeTime)
		{
			times.RemoveAt(0);
			points.RemoveAt(0);
		}
		if (emit && (points.Count == 0 || Vector3.Distance(points[points.Count - 1], transform.position) >= minVertexDistance))
		{
			points.Add(transform.position);
			times.Add(Time.time);
		}
	}
}
