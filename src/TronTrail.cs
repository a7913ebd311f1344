/*
 * Builds a ribbon mesh each frame from world-space sections laid down as the object moves.
 * LateUpdate expires sections older than time, adds one when the object has moved beyond
 * minDistance, then rebuilds two vertices per section, blending height, colour and drift by age.
 * generateNewSection decides whether new sections are visible, and Splash or NegSplash stretch or
 * shrink the top of sections added in the following half second.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Mesh/Tron Trail")]
[RequireComponent(typeof(MeshFilter))]
public class TronTrail : MonoBehaviour {
	
	public float height = 2.0f;
	public float endHeight = 4.0f;
	public float time = 2.0f;
	
	public float driftAmount = 2;
	public Vector3 driftDirection = Vector3.up;
	public float driftSpeed = 1;
	
	public bool alwaysUp = false;
	public float minDistance = 0.1f;
	public bool generateNewSection = false;
	public bool fromCenter = false;
	private bool causeSplash = false;
	private float splashTimer;
	
	public Color startColor = Color.white;
	public Color endColor = new Color(1, 1, 1, 0);

	/// <summary>
	/// Newest section sits at index 0 through Unshift and the oldest at the end, so expiry pops
	/// from the end.
	/// </summary>
	private UnityScript.Lang.Array sections = new UnityScript.Lang.Array();
	private float secColor = 0;
	private float avgDir;
	private float startOffset;
	private bool causeNegSplash = false;
	private float negSplashTimer;
	
	public void Start() {
		splashTimer = Time.time;
		startOffset = Random.Range(0.0f, 10.0f);
	}
	
	public void Generate(bool state) {
		generateNewSection = state;
	}
	
	public void LateUpdate () {

		// PingPong over 0..2, halved, gives a 0..1 blend into Hermite between 0 and 2; subtracting
		// 1 centres the drift factor on zero.
		float pingPong = Mathfx.Hermite(0, 2, Mathf.PingPong((Time.time+startOffset) * driftSpeed, 2) / 2);
		avgDir = pingPong - 1;
		
		Vector3 position = transform.position;
		float t = Time.time;
		
		while (sections.length > 0 && t > ((TronTrailSection)sections[sections.length-1]).time + time)
			sections.Pop();
		
		// Comparing squared values avoids a square root; with minDistance 0.1 the squared move
		// must exceed 0.01.
		if (sections.length == 0 || Vector3.SqrMagnitude(((TronTrailSection)sections[0]).point - position) > minDistance * minDistance) {
			if (generateNewSection)
				secColor = 1;
			else
				secColor = 0;
			
			secColor = Mathf.Clamp01(secColor);
			
			TronTrailSection newSection = new TronTrailSection();
			newSection.point = position;
			
			if (alwaysUp)
				newSection.upDir = Vector3.up;
			else
				newSection.upDir = transform.TransformDirection(Vector3.up);
			
			newSection.time = t;
			newSection.driftDir = transform.TransformDirection(driftDirection * avgDir * driftAmount);
			newSection.drawSection = secColor;
			newSection.splash = causeSplash;
			newSection.negSplash = causeNegSplash;
			sections.Unshift(newSection);
		}
		
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();

		// Fewer than two sections cannot form a quad, so the mesh stays empty.
		if (sections.length < 2)
			return;
		
		Vector3[] vertices = new Vector3[sections.length * 2];
		Color[] colors = new Color[sections.length * 2];
		Vector2[] uvs = new Vector2[sections.length * 2];
		
		// Generate the mesh
		TronTrailSection lastSection = (TronTrailSection)sections[0];
		TronTrailSection currentSection = (TronTrailSection)sections[0];
		// Sections are stored in world space, but the mesh is drawn in this object's space.
		Matrix4x4 localSpace = transform.worldToLocalMatrix;

		int i;
		for (i = 0;i < sections.length; i++) {	
			lastSection = currentSection;
			currentSection = (TronTrailSection)sections[i];
						
			float lerp = 0;

			if (i != 0)
				lerp = Mathf.Clamp01( ( Time.time-currentSection.time) / time );

			float currentHeight = Mathf.Lerp(height, endHeight, lerp);
			Vector3 currentUp = currentSection.upDir;
			
			if (fromCenter) {
				vertices[i*2+0] = localSpace.MultiplyPoint3x4(currentSection.point + currentUp * (currentHeight/-2) + currentSection.driftDir * lerp);
				vertices[i*2+1] = localSpace.MultiplyPoint3x4(currentSection.point + currentUp * (currentHeight/2) + currentSection.driftDir * lerp);
			}

			else {

				// The bottom edge sits on the path; the top is doubled under a splash alone,
				// halved under a negative splash alone, and normal otherwise.
				vertices[i*2+0] = localSpace.MultiplyPoint3x4(currentSection.point + currentSection.driftDir * lerp);
				if (currentSection.splash && !currentSection.negSplash) 
					vertices[i*2+1] = localSpace.MultiplyPoint3x4(currentSection.point + currentUp * (currentHeight*2) + currentSection.driftDir * lerp);
				else if (currentSection.negSplash && !currentSection.splash)
					vertices[i*2+1] = localSpace.MultiplyPoint3x4(currentSection.point + currentUp * (currentHeight/2) + currentSection.driftDir * lerp);
				else
					vertices[i*2+1] = localSpace.MultiplyPoint3x4(currentSection.point + currentUp * currentHeight + currentSection.driftDir * lerp);
			}
			
		
			uvs[i*2+0] = new Vector2(lerp, 0);
			uvs[i*2+1] = new Vector2(lerp, 1);

			Color color = Color.Lerp(startColor, endColor, lerp);

			// drawSection is 1 or 0: 1 shows the age gradient, while 0 gives fully transparent
			// white because lerp is never below 0.
			if (lerp < currentSection.drawSection) {
				colors[i*2+0] = color;
				colors[i*2+1] = color;
			} else {
				colors[i*2+0] = new Color(1, 1, 1, currentSection.drawSection);
				colors[i*2+1] = new Color(1, 1, 1, currentSection.drawSection);
			}
		}
		
		int[] triangles = new int[(sections.length-1) * 2 * 3];
		// Two triangles per consecutive pair of sections; with 3 sections, 12 indices join
		// vertices 0-1-2-3 and 2-3-4-5.
		for (i = 0;i < triangles.Length/6;i++) {
			triangles[i*6+0] = i*2;
			triangles[i*6+1] = i*2+1;
			triangles[i*6+2] = i*2+2;

			triangles[i*6+3] = i*2+2;
			triangles[i*6+4] = i*2+1;
			triangles[i*6+5] = i*2+3;
		}

		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
	
		// The splash flags lapse half a second after the last Splash or NegSplash call.
		if (Time.time - splashTimer > .5f)
			causeSplash = false;
			
		if (Time.time - negSplashTimer > .5f)
			causeNegSplash = false;
		
	}
	
	public void Splash(){
		causeSplash = true;
		splashTimer = Time.time;
	}
	
	public void NegSplash() {
		causeNegSplash = true;
		negSplashTimer = Time.time;
	}
	
}
