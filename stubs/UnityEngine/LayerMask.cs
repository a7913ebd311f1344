// Stand-in for UnityEngine.LayerMask: a 32-bit mask of layers (bit n = layer n), interchangeable with int.
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		// Unity's built-in layer names; the game names no layers of its own.
		static readonly string[] layerNames = new string[]
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", ""
		};

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		// Layer number of a name, or -1 when no layer has that name.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return System.Array.IndexOf(layerNames, layerName);
		}

		// Name of a layer number, or "" when it has none.
		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= layerNames.Length)
				return "";
			return layerNames[layer];
		}
	}
}
