// Stand-in for UnityEngine.GeometryUtility: whether a box lies inside or crosses a set of planes.
namespace UnityEngine
{
	public static class GeometryUtility
	{
		// True unless the box lies wholly on the negative side of one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 n = p.normal, c = bounds.center, e = bounds.extents;
				float reach = Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z;
				if (Vector3.Dot(n, c) + p.distance + reach < 0f) return false;
			}
			return true;
		}
	}
}
