// Stand-in for UnityEngine.Texture, Texture2D, FilterMode, Mesh, BoneWeight and TextAsset: asset data held in plain fields
// and real arrays (a mesh checks its arrays as Unity's does, recalculates its normals and bounds).
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int texWidth;
		protected int texHeight;

		protected Texture()
		{
		}

		public FilterMode filterMode = FilterMode.Bilinear;
		public int anisoLevel = 1;

		public virtual int width { get { return texWidth; } }
		public virtual int height { get { return texHeight; } }
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			texWidth = width;
			texHeight = height;
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0;
	}

	public class TextAsset : Object
	{
		string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text { get { return content; } }
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		BoneWeight[] weights = new BoneWeight[0];
		Matrix4x4[] poses = new Matrix4x4[0];
		int[] tris = new int[0];
		internal Object owner;

		public Bounds bounds;

		// Every getter returns a copy, as Unity's does.
		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set
			{
				value = value ?? new Vector3[0];
				foreach (int i in tris)
					if (i >= value.Length)
					{
						Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
						return;
					}
				verts = (Vector3[])value.Clone();
				if (norms.Length != verts.Length) norms = new Vector3[0];
				if (uvs.Length != verts.Length) uvs = new Vector2[0];
				if (cols.Length != verts.Length) cols = new Color[0];
				if (weights.Length != verts.Length) weights = new BoneWeight[0];
				RecalculateBounds();
			}
		}

		public int[] triangles
		{
			get { return (int[])tris.Clone(); }
			set
			{
				value = value ?? new int[0];
				if (value.Length % 3 != 0)
				{
					Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
					return;
				}
				foreach (int i in value)
					if (i < 0 || i >= verts.Length)
					{
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + value.Length + ", VertexCount: " + verts.Length);
						return;
					}
				tris = (int[])value.Clone();
			}
		}

		public Vector2[] uv
		{
			get { return (Vector2[])uvs.Clone(); }
			set { if (Fits(value, "uv")) uvs = (Vector2[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return (Color[])cols.Clone(); }
			set { if (Fits(value, "colors")) cols = (Color[])value.Clone(); }
		}

		public BoneWeight[] boneWeights
		{
			get { return (BoneWeight[])weights.Clone(); }
			set { if (Fits(value, "boneWeights")) weights = (BoneWeight[])value.Clone(); }
		}

		public Matrix4x4[] bindposes
		{
			get { return (Matrix4x4[])poses.Clone(); }
			set { poses = value == null ? new Matrix4x4[0] : (Matrix4x4[])value.Clone(); }
		}

		// A per-vertex array must be empty or match the vertex count.
		bool Fits(System.Array value, string what)
		{
			if (value == null || value.Length == 0 || value.Length == verts.Length) return value != null;
			Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			return false;
		}

		// Drops the vertex data and the triangles.
		public void Clear()
		{
			verts = new Vector3[0];
			norms = new Vector3[0];
			uvs = new Vector2[0];
			cols = new Color[0];
			weights = new BoneWeight[0];
			tris = new int[0];
			bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		// Each vertex normal is the normalised sum of the (area-weighted) normals of the triangles using it.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			for (int t = 0; t + 2 < tris.Length; t += 3)
			{
				Vector3 a = verts[tris[t]], b = verts[tris[t + 1]], c = verts[tris[t + 2]];
				Vector3 face = Vector3.Cross(b - a, c - a);
				n[tris[t]] += face;
				n[tris[t + 1]] += face;
				n[tris[t + 2]] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) b.Encapsulate(v);
			bounds = b;
		}

		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name;
			m.verts = (Vector3[])verts.Clone();
			m.norms = (Vector3[])norms.Clone();
			m.uvs = (Vector2[])uvs.Clone();
			m.cols = (Color[])cols.Clone();
			m.weights = (BoneWeight[])weights.Clone();
			m.poses = (Matrix4x4[])poses.Clone();
			m.tris = (int[])tris.Clone();
			m.bounds = bounds;
			return m;
		}
	}
}
