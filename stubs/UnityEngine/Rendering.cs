// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, TrailRenderer, LineRenderer, MeshFilter,
// Material, Shader, Light, LensFlare, TextMesh, GUIText, RenderSettings and Gizmos: rendering state only, nothing draws.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		public bool enabled { get; set; } = true;

		// The first read gives this renderer its own copy of a material it does not own yet (as Unity's does).
		public Material material
		{
			get
			{
				if (mats.Length == 0 || mats[0] == null) return null;
				if (mats[0].owner != this) mats[0] = Instance(mats[0]);
				return mats[0];
			}
			set { sharedMaterial = value; }
		}

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				if (mats.Length == 0) mats = new Material[1];
				mats[0] = value;
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < mats.Length; i++)
					if (mats[i] != null && mats[i].owner != this) mats[i] = Instance(mats[i]);
				return (Material[])mats.Clone();
			}
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// The world-space box around the renderer's mesh (its transform's position when it has none).
		public Bounds bounds
		{
			get
			{
				Mesh mesh = BoundsMesh();
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = mesh.bounds;
				Vector3 lo = local.min, hi = local.max;
				Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
				for (int i = 1; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
				return world;
			}
		}

		internal virtual Mesh BoundsMesh()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			return filter != null ? filter.sharedMesh : null;
		}

		Material Instance(Material source)
		{
			Material copy = new Material(source);
			copy.name = source.name + " (Instance)";
			copy.owner = this;
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		Transform[] boneList = new Transform[0];

		public Mesh sharedMesh;

		public Transform[] bones
		{
			get { return (Transform[])boneList.Clone(); }
			set { boneList = value == null ? new Transform[0] : (Transform[])value.Clone(); }
		}

		internal override Mesh BoundsMesh()
		{
			return sharedMesh;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		Color startColor = Color.white;
		Color endColor = Color.white;

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// The first read gives this filter its own copy of a mesh it does not own yet, or a new mesh when it has none.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
				{
					sharedMesh = new Mesh();
					sharedMesh.owner = this;
				}
				else if (sharedMesh.owner != this)
				{
					Mesh copy = sharedMesh.Copy();
					copy.name = sharedMesh.name + " Instance";
					copy.owner = this;
					sharedMesh = copy;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		/// <summary>
		/// Unlike Unity, whose Shader.Find gives null for a name it cannot find, this stub never
		/// gives null: an unknown name makes a new shader of that name, cached so that later calls
		/// with the name get the same one.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!found.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				found[name] = shader;
			}
			return shader;
		}
	}

	// Keeps colours, floats, textures and texture offsets/scales by property name.
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		internal Object owner;

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.clear;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			scales[propertyName] = scale;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class LensFlare : Behaviour
	{
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUIText : Behaviour
	{
	}

	public sealed class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Material skybox;
	}

	// Gizmo drawing does nothing here.
	public sealed class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawRay(Vector3 from, Vector3 direction)
		{
		}
	}
}
