using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LaserTrailSection {
	public Vector3 point;
	public Vector3 endPoint;
	public float time;
	public bool drawSection = false;
	public bool splash = false;
}

[System.Serializable]
[RequireComponent (typeof(MeshFilter))]
[AddComponentMenu ("Mesh/Laser Trail")]
public class LaserTrail : MonoBehaviour {
	public float height = 2.0f;
	public float time = 2.0f;
	public float minDistance = 0.1f;
	public bool generateNewSection = true;
	private bool causeSplash = false;
	private float splashTimer;
	public Color startColor = Color.white;
	public Color endColor = new Color(1,1,1,0);
	public Transform endTransform;
	
	// Sections created
	private List<LaserTrailSection> sections = new List<LaserTrailSection>();
	
	public void Start() {
		splashTimer = Time.time;
	}
	
	public void LateUpdate () {
		Vector3 posInWorld = transform.position;
		Vector3 endPosInWorld = endTransform.position;
		// Cache some properties for faster access
		float now = Time.time;
		
		// It could be that the part of our trail that is
		// closest to us is _just_ a few camera frames alive
		// So we have this bit first that gets rid of trail
		// sections that are too old
		while (sections.Count > 0 && now > sections[sections.Count-1].time + time)
			sections.RemoveAt(sections.Count-1);
		
		// Add a new trail section to the start if we should and
		// Update timing on that section
		if (sections.Count == 0 || (sections[0].point - posInWorld).sqrMagnitude > minDistance * minDistance) {
			// A section is added only after moving more than minDistance from the newest one. The
			// comparison is squared to avoid a square root.
			LaserTrailSection section = new LaserTrailSection();
			section.point = posInWorld;
			section.endPoint = endPosInWorld;
			section.time = now;
			section.drawSection = generateNewSection;
			section.splash = causeSplash;
			sections.Insert(0, section);
		}
		
		Mesh mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;
		mesh.Clear();
		
		// Fewer than two sections cannot form a quad, so the mesh stays cleared.
		if (sections.Count < 2)
			return;
		
		// Build vectors and arrays
		
		// Generate _two_ points at each section
		Vector3[] vertices = new Vector3[sections.Count*2];
		Color[] colors = new Color[sections.Count*2];
		Vector2[] uvs = new Vector2[sections.Count*2];
		
		// Generate triangles indices
		int[] triangles = new int[(sections.Count-1) * 2 * 3];
		
		// Initial vertices
		LaserTrailSection currV = sections[0];
		// Both start at sections[0]. Each vertex pair takes its points from the previous section,
		// but its colour and fade come from sections[i].
		LaserTrailSection nextV = sections[0];
		
		// Add vertices
		float lerp = 0.0f;
		for(int i = 0; i < sections.Count; i++)
		{
			currV = nextV;
			nextV = sections[i];
			
			lerp = 0.0f;
			// Fade grows with age. With time 2, a section 0.5 s old gives 0.25, and it reaches 1
			// at expiry.
			if (i != 0) lerp = Mathf.Clamp01((Time.time - nextV.time)/time);
			
			// fade to clear (for old local cameras) and fade out with time
			vertices[i*2+0] = currV.point;
			vertices[i*2+1] = currV.endPoint;
			uvs[i*2+0] = new Vector2 (lerp, 0);
			uvs[i*2+1] = new Vector2 (lerp, 1);
			Color tmpColor = Color.Lerp (startColor, endColor, lerp);
			// Hidden sections keep their geometry but are drawn fully transparent.
			if (nextV.drawSection) {
				colors[i*2+0] = tmpColor;
				colors[i*2+1] = tmpColor;
			}
			else {
				colors[i*2+0] = Color.clear;
				colors[i*2+1] = Color.clear;
			}
			
		}
		
		// Construct triangles
		for(int r = 0; r < triangles.Length/6; r++) {
			// Each quad between pairs r and r+1 is two triangles, (2r, 2r+1, 2r+2) and (2r+2,
			// 2r+1, 2r+3). For example, 3 sections give 12 indices.
			triangles[r*6+0] = r*2+0;
			triangles[r*6+1] = r*2+1;
			triangles[r*6+2] = r*2+2;
			triangles[r*6+3] = r*2+2;
			triangles[r*6+4] = r*2+1;
			triangles[r*6+5] = r*2+3;
		}
		
		// Vertices are assigned before triangles, because Unity checks triangle indices against
		// the current vertex count.
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		// The splash flag clears 0.5 s after the last Splash call, checked once per LateUpdate.
		if ((Time.time - splashTimer) > 0.5f) causeSplash = false;
	}
	
	public void Splash () {
		causeSplash = true;
		splashTimer = Time.time;
	}
}
