using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public class CleaveMesh : MonoBehaviour
{
	
	public GameObject mainObject;
	public MeshFilter filter;
	public SkinnedMeshRenderer rend;
	public GameObject halfA;
	public GameObject halfB;
	public bool makeRigidbody = false;
	/// <summary>
	/// These static arrays are shared scratch buffers. Every MeshCalc, MeshSplit and ClearPoint
	/// call overwrites them, so their contents only mean something straight after the call that
	/// filled them.
	/// </summary>
	public static Vector3[] verts;
	public static int[] tris;
	public static Vector2[] uvs;
	public static int[] nMap;
	
	public void Awake()
	{
		if(!mainObject)
			mainObject = this.gameObject;		
		
		if(!filter)
		{
			// we can do two things: look to see if the main object 
			// has a mesh filter available, or optionally if the object
			// has a skinned mesh renderer, add a mesh filter
			// that uses its mesh.
	
			filter = (MeshFilter)mainObject.GetComponent(typeof(MeshFilter));
			
			// The lookup falls back in order: this object's own filter, then a child's filter,
			// then a new filter fed from rend's shared mesh.
			if(!filter)
				filter = (MeshFilter)mainObject.GetComponentInChildren(typeof(MeshFilter));

			if(!filter && rend)
			{
				filter = (MeshFilter)mainObject.AddComponent(typeof(MeshFilter));
				filter.mesh = rend.sharedMesh;
			}
			
			if(!filter)
				Debug.LogWarning("No mesh filter is set, and we could not find one. this will probably cause problems");
		}
	}
	
	[ContextMenu("Cleave center")]
	public void Cleave()
	{
		// The plane passes through the mesh-space bounds centre, with its normal the object's up
		// axis in mesh space.
		StartCoroutine(MeshCleave(new Plane(filter.transform.InverseTransformDirection(mainObject.transform.up),filter.mesh.bounds.center)));
		
	}
	
	[ContextMenu("Cleave Hole")]
	public void CleaveHole()
	{
		GameObject go = (GameObject)GameObject.Instantiate(mainObject);		
		
		Mesh mesh = go.GetComponent<CleaveMesh>().filter.mesh;
		
		ClearPoint(mesh,mesh.bounds.center,2);
	}

	[ContextMenu("Split Center")]
	public void Split()
	{
		MeshSplit(new Plane(filter.transform.InverseTransformDirection(mainObject.transform.up),filter.mesh.bounds.center));
	}
	
	/// <summary>
	/// The two copies receive complementary pieces. cA keeps the positive side, and cB gets every
	/// remaining triangle.
	/// </summary>
	public void MeshSplit(Plane cPlane)
	{
		halfA = (GameObject)GameObject.Instantiate(mainObject);
		halfB = (GameObject)GameObject.Instantiate(mainObject);
		
		Mesh cA = halfA.GetComponent<CleaveMesh>().filter.mesh;
		Mesh cB = halfB.GetComponent<CleaveMesh>().filter.mesh;
		
		MeshSplit(cA,cB,cPlane);
		
	}

// cleaves a mesh, 
	public IEnumerator MeshCleave(Plane cleavePlane)
	{
		halfA = (GameObject)GameObject.Instantiate(mainObject);
		halfB = (GameObject)GameObject.Instantiate(mainObject);
		
		// Both halves come from the same plane. oside flips both normal and distance, so it is the
		// same plane facing the other way, and each half keeps the opposite side.
		Plane side = cleavePlane;
		Plane oside = cleavePlane;
		oside.normal = -oside.normal;
		oside.distance = -oside.distance;
		
		// These meshes are read from each copy's filter, so the edits below change the copies and
		// leave mainObject's mesh alone.
		Mesh aMesh = halfA.GetComponent<CleaveMesh>().filter.mesh;
		Mesh bMesh = halfB.GetComponent<CleaveMesh>().filter.mesh;
		
		MeshCalc(aMesh,side);
		// This spreads the two mesh rebuilds across separate frames.
		yield return null;
		MeshCalc(bMesh,oside);
		// mainObject is destroyed only after both copies exist and have been trimmed.
		Destroy(mainObject);
		if(makeRigidbody)
		{
			if(halfA.collider)
			{
				// The old collider is destroyed immediately so AddColl can add a MeshCollider
				// built on the trimmed mesh in its place.
				DestroyImmediate((Object)halfA.collider);
				AddColl(halfA,aMesh);
			}
			else
				AddColl(halfA,aMesh);
				
			if(halfB.collider)
			{
				DestroyImmediate((Object)halfB.collider);
				AddColl(halfB,bMesh);
			}
			else
				AddColl(halfB,bMesh);
		}
		yield return null;
		
	}
	
	private void AddColl(GameObject obj, Mesh aMesh)
	{
		MeshCollider coll = (MeshCollider)obj.AddComponent(typeof(MeshCollider));
		coll.sharedMesh = aMesh;
		// The collider is made convex so it can be used together with the Rigidbody added below.
		coll.convex = true;
		
		if(!obj.rigidbody)
			obj.AddComponent(typeof(Rigidbody));
	}
	
		// keeps the vertices and triangles on the positive side of the plane
	public static void MeshCalc(Mesh aMesh, Plane cPlane)
	{
		verts = aMesh.vertices;
		tris = aMesh.triangles;
		uvs = aMesh.uv;
		
		
		// Clear runs before the new arrays are assigned so that old triangle indices never point
		// past the shorter vertex array. For the same reason, vertices are set before triangles
		// further down.
		aMesh.Clear();
		
		bool[] tester = new bool[verts.Length];
		
		int vertCount = 0;
		
		Array newVerts = new Array();
		Array newUVs = new Array();
		
		// nMap maps an old vertex index to its new index, or to -1 if the vertex was dropped. A -1
		// is never written into a triangle, because only triangles with all three corners kept are
		// copied.
		nMap = new int[verts.Length];
		
		for(int i = 0; i < verts.Length; i++)
		{
			if(cPlane.GetSide(verts[i]))
			{
				nMap[i] = vertCount;
				vertCount++;
				tester[i] = true;
				newVerts.Add(verts[i]);
				newUVs.Add(uvs[i]);
			}
			else
			{
				tester[i] = false;
				nMap[i] = -1;
			}
		}
		// we have a list of bools of which verticies to keep.=
		// the tris are formed from 3 verts. 
		// for the list to be meshed we need to have all three verts
		
		Array newTris = new Array();
		
		for(int i = 0; i < tris.Length/3; i++)
		{
			if(tester[tris[i*3]])
			{
				if(tester[tris[i*3+1]])
				{
					if(tester[tris[i*3+2]])
					{
						newTris.Add(nMap[tris[i*3]]);
						newTris.Add(nMap[tris[i*3+1]]);
						newTris.Add(nMap[tris[i*3+2]]);
					}
				}
			}
		}
		
		tris = (int[])newTris.ToBuiltin(typeof(int));
		verts = (Vector3[])newVerts.ToBuiltin(typeof(Vector3));
		uvs = (Vector2[])newUVs.ToBuiltin(typeof(Vector2));
		
		aMesh.vertices = verts;
		aMesh.uv = uvs;
		aMesh.triangles = tris;
		aMesh.RecalculateNormals();
		aMesh.RecalculateBounds();
	}	

public void MeshSplit(Mesh aMesh,object bMesh, Plane cPlane)
{
		Mesh otherMesh = (Mesh)bMesh;
		
		verts = aMesh.vertices;
		uvs = aMesh.uv;
		tris = aMesh.triangles;
		
		
		aMesh.Clear();
		otherMesh.Clear();
		
		bool[] tester = new bool[verts.Length];
		
		int vertCountA = 0;
		int vertCountB = 0;
		
		Array aVerts = new Array();
		Array bVerts = new Array();
		
		Array aUVs = new Array();
		Array bUVs = new Array();
		
		nMap = new int[verts.Length];
		int [] nMap2 = new int[verts.Length];
		
		for(int i = 0; i < verts.Length; i++)
		{
			if(cPlane.GetSide(verts[i]))
			{
				nMap[i] = vertCountA;
				vertCountA++;
				tester[i] = true;
				aVerts.Add(verts[i]);
				aUVs.Add(uvs[i]);
			}
			else
			{
				nMap2[i] = vertCountB;
				vertCountB++;
				tester[i] = false;
				bVerts.Add(verts[i]);
				bUVs.Add(uvs[i]);

			}
		}
		// we have a list of bools of which verticies to keep.=
		// the tris are formed from 3 verts. 
		// for the list to be meshed we need to have all three verts
		
		Array newTrisA = new Array();
		Array newTrisB = new Array();
		
		
		// Triangles that are not wholly on side A all go to otherMesh. Each corner of such a
		// triangle that lies on side A is appended as a fresh copy after the vertCountB side-B
		// vertices. For example, with vertCountB = 10, the first such corner gets index 10, the
		// next gets 11, and so on. Shared corners are copied once per triangle, not reused.
		int BVertAdder = 0;
		
		for(int i = 0; i < tris.Length/3; i++)
		{
			bool doNew = true;
			if(!tester[tris[i*3]]) doNew = false;
			if(!tester[tris[i*3+1]]) doNew = false;
			if(!tester[tris[i*3+2]]) doNew = false;
			if(doNew)
			{
				newTrisA.Add(nMap[tris[i*3]]);
				newTrisA.Add(nMap[tris[i*3+1]]);
				newTrisA.Add(nMap[tris[i*3+2]]);
			}
			else
			{
				
				if(tester[tris[i*3]])
				{
					bVerts.Add(verts[tris[i*3]]);
					bUVs.Add(uvs[tris[i*3]]);
					newTrisB.Add(vertCountB + BVertAdder);
					BVertAdder++;
				}
				else
				{
					newTrisB.Add(nMap2[tris[i*3]]);
				}
				if(tester[tris[i*3+1]])
				{
					bVerts.Add(verts[tris[i*3+1]]);
					bUVs.Add(uvs[tris[i*3+1]]);
					
					newTrisB.Add(vertCountB + BVertAdder);
					BVertAdder++;
				}
				else
				{
					newTrisB.Add(nMap2[tris[i*3+1]]);
				}
				if(tester[tris[i*3+2]])
				{
					bVerts.Add(verts[tris[i*3+2]]);
					bUVs.Add(uvs[tris[i*3+2]]);
					
					newTrisB.Add(vertCountB + BVertAdder);
					BVertAdder++;
				}
				else
				{
					newTrisB.Add(nMap2[tris[i*3+2]]);
				}
						
			}
		}

		aMesh.vertices = (Vector3[])aVerts.ToBuiltin(typeof(Vector3));
		aMesh.uv = (Vector2[])aUVs.ToBuiltin(typeof(Vector2));
		aMesh.triangles = (int[])newTrisA.ToBuiltin(typeof(int));
		otherMesh.vertices = (Vector3[])bVerts.ToBuiltin(typeof(Vector3));
		otherMesh.uv = (Vector2[])bUVs.ToBuiltin(typeof(Vector2));
		otherMesh.triangles = (int[])newTrisB.ToBuiltin(typeof(int));
		aMesh.RecalculateNormals();
		aMesh.RecalculateBounds();
		otherMesh.RecalculateNormals();
		otherMesh.RecalculateBounds();
}


/// <summary>
/// dir is a point in mesh space and size is a radius. Vertices closer than size to dir are removed,
/// along with any triangle that uses one of them.
/// </summary>
public static void ClearPoint(Mesh aMesh, Vector3 dir, float size)
{
	verts = aMesh.vertices;
	tris = aMesh.triangles;
	BoneWeight[] bw = aMesh.boneWeights;
	Matrix4x4[] bp = aMesh.bindposes;
	uvs = aMesh.uv;
	
	
	aMesh.Clear();
	
	bool[] tester = new bool[verts.Length];
	
	int vertCount = 0;
	
	// C ends up holding the distance of the last vertex that was kept. It stays 0 if no vertex was
	// kept.
	float C = 0;
	
	nMap = new int[verts.Length];
	
	for(int i = 0; i < verts.Length; i++)
	{
		if(Vector3.Distance(verts[i],dir)>=size)
		{
			C = Vector3.Distance(verts[i],dir);
			nMap[i] = vertCount;
			vertCount++;
			tester[i] = true;
		}
		else
		{
			tester[i] = false;
			nMap[i] = -1;
		}
	}
	// we have a list of bools of which verticies to keep.=
	// the tris are formed from 3 verts. 
	// for the list to be meshed we need to have all three verts
	
	Vector3[] newVerts = new Vector3[vertCount];
	Vector2[] newUVs = new Vector2[vertCount];
	
	BoneWeight[] newBW = new BoneWeight[bw.Length > 0 ? vertCount : 0];
	
	int vCount2 = 0;
	for(int i = 0;i<tester.Length;i++)
	if(tester[i])
	{
		newVerts[vCount2] = verts[i];
		newUVs[vCount2] = uvs[i];
		
		// The bone weights, where the mesh has them (one per vertex), are compacted in step with
		// the vertices.
		if(bw.Length > 0) newBW[vCount2] = bw[i];
		vCount2++;
	}
	
	Array newTris = new Array();
	
	for(int i = 0; i < tris.Length/3; i++)
	{
		if(tester[tris[i*3]])
		{
			if(tester[tris[i*3+1]])
			{
				if(tester[tris[i*3+2]])
				{
					newTris.Add(nMap[tris[i*3]]);
					newTris.Add(nMap[tris[i*3+1]]);
					newTris.Add(nMap[tris[i*3+2]]);
				}
			}
		}
	}
	
	tris = (int[])newTris.ToBuiltin(typeof(int));
	
	
	aMesh.vertices = newVerts;
	aMesh.uv = newUVs;
	aMesh.triangles = tris;
	aMesh.boneWeights = newBW;
	aMesh.bindposes = bp;
	aMesh.RecalculateNormals();
	aMesh.RecalculateBounds();
	
	Debug.Log(C);
}


public static Mesh SkinnedCopy(Mesh inMesh,SkinnedMeshRenderer inRend)
{
	Mesh origMesh = inMesh;
	Mesh boneMesh = inRend.sharedMesh;
	Vector3[] newVerts = origMesh.vertices;
	
	for(int i = 0; i < newVerts.Length; i++)
		newVerts[i] = (inRend.bones[boneMesh.boneWeights[i].boneIndex0].localToWorldMatrix * boneMesh.bindposes[boneMesh.boneWeights[i].boneIndex0]).MultiplyPoint3x4(boneMesh.vertices[i]);
		
		origMesh.vertices = newVerts;
		return origMesh;
	
}
}
