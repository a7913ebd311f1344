// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider and MeshCollider: each shape is a world-space axis-aligned box.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool colliderEnabled = true;
		bool trigger;

		public bool enabled
		{
			get { return colliderEnabled; }
			set { colliderEnabled = value; }
		}

		public bool isTrigger
		{
			get { return trigger; }
			set { trigger = value; }
		}

		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				HostWorldBox(out min, out max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = (Rigidbody)t.GetComponent(typeof(Rigidbody));
					if (body != null) return body;
				}
				return null;
			}
		}

		// The shape's box in local space (center, half size); a unit box unless the shape says otherwise.
		internal virtual void HostLocalBox(out Vector3 center, out Vector3 extents)
		{
			center = Vector3.zero;
			extents = Vector3.one * 0.5f;
		}

		// The world box: the local box's corners placed with the transform (position, rotation, scale).
		internal virtual void HostWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c, e;
			HostLocalBox(out c, out e);
			Transform t = transform;
			min = Vector3.one * float.PositiveInfinity;
			max = Vector3.one * float.NegativeInfinity;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
				Vector3 p = t.TransformPoint(c + corner);
				min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
				max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override void HostLocalBox(out Vector3 c, out Vector3 extents)
		{
			c = center;
			extents = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		// A sphere keeps its round shape: its box is the scaled radius around the placed center.
		internal override void HostWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			min = c - Vector3.one * r;
			max = c + Vector3.one * r;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override void HostLocalBox(out Vector3 c, out Vector3 extents)
		{
			c = center;
			float r = Mathf.Abs(radius);
			float half = Mathf.Max(Mathf.Abs(height) * 0.5f, r);
			extents = direction == 0 ? new Vector3(half, r, r) : direction == 2 ? new Vector3(r, r, half) : new Vector3(r, half, r);
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }

		// The mesh's bounds; a unit box when there is no mesh or the mesh is empty.
		internal override void HostLocalBox(out Vector3 c, out Vector3 extents)
		{
			base.HostLocalBox(out c, out extents);
			if (sharedMesh == null) return;
			Bounds b = sharedMesh.bounds;
			if (b.size == Vector3.zero) return;
			c = b.center;
			extents = b.extents;
		}
	}
}
