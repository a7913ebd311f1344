// The game's hierarchy search: the first descendant of root with the given name.
using UnityEngine;

public static class deepSearch
{
	// Depth first, children in order; null when no descendant has the name.
	public static Transform Find(Transform root, string name)
	{
		foreach (Transform child in root)
		{
			if (child.name == name)
			{
				return child;
			}
			Transform found = Find(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
