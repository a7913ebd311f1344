// Stand-in for UnityEngine.Resources: Load returns what the host registered under that path, or null.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			Object asset;
			return Host.resources.TryGetValue(path, out asset) ? asset : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			if (asset == null || systemTypeInstance.IsInstanceOfType(asset)) return asset;
			GameObject go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
			if (go == null) return null;
			if (systemTypeInstance == typeof(GameObject)) return go;
			return typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
		}
	}
}
