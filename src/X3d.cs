// The game's transform, colour and vector helpers (also extension methods on GameObject and
// Transform).
using System.Globalization;
using UnityEngine;

public static class X3d
{
	// Instantiates the prefab (a GameObject or a component) as a child of parent, at the parent's
	// position and rotation, keeping the prefab's own local scale.
	public static Transform PInstantiate(UnityEngine.Object prefab, Transform parent)
	{
		UnityEngine.Object clone = UnityEngine.Object.Instantiate(prefab);
		Transform trans = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
		Vector3 scale = trans.localScale;
		if (parent != null)
		{
			trans.parent = parent;
		}
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = scale;
		return trans;
	}

	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	// "r|g|b|a", the format ColorToString writes.
	public static Color StringToColor(string text)
	{
		string[] parts = text.Split('|');
		return new Color(ParseFloat(parts[0]), ParseFloat(parts[1]), ParseFloat(parts[2]), ParseFloat(parts[3]));
	}

	public static string ColorToString(Color color)
	{
		return FloatToString(color.r) + "|" + FloatToString(color.g) + "|" + FloatToString(color.b) + "|" + FloatToString(color.a);
	}

	// A colour packed in a Quaternion (r, g, b, a as x, y, z, w) to pass through an RPC.
	public static Quaternion ColorToQuat(Color color)
	{
		return new Quaternion(color.r, color.g, color.b, color.a);
	}

	public static Color QuatToColor(Quaternion quat)
	{
		return new Color(quat.x, quat.y, quat.z, quat.w);
	}

	// Parents child to parent and puts it on the parent's position and rotation.
	public static void QuickParent(Transform child, Transform parent)
	{
		child.parent = parent;
		ResetLocalTransform(child);
	}

	public static void ResetLocalRotation(Transform trans)
	{
		trans.localRotation = Quaternion.identity;
	}

	// Local position and rotation to zero; the scale is left as it is.
	public static void ResetLocalTransform(this Transform trans)
	{
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
	}

	// The angle in degrees from one direction to the other about axis, both flattened onto the
	// plane across the axis; positive when Transform.Rotate by that angle about axis turns from
	// toward to.
	public static float AngleAroundAxis(Vector3 from, Vector3 to, Vector3 axis)
	{
		from = from - Vector3.Project(from, axis);
		to = to - Vector3.Project(to, axis);
		float angle = Vector3.Angle(from, to);
		return Vector3.Dot(axis, Vector3.Cross(from, to)) < 0 ? -angle : angle;
	}

	// A random direction at most angle (radians) away from the transform's forward.
	public static Vector3 SprayDir(float angle, Transform trans)
	{
		Vector3 tilted = Quaternion.AngleAxis(UnityEngine.Random.Range(0f, angle) * Mathf.Rad2Deg, trans.right) * trans.forward;
		return Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), trans.forward) * tilted;
	}

	// True when a projectile should ignore the collider of this object: trigger volumes (zones,
	// clouds, store areas, the collider of a player hidden inside a vehicle) are passed through.
	public static bool CheckCol(GameObject gameObject)
	{
		Collider collider = gameObject.collider;
		return collider != null && collider.isTrigger;
	}

	// The point a fraction f of the way from a to b.
	public static Vector3 LineDiv(Vector3 a, Vector3 b, float f)
	{
		return a + (b - a) * f;
	}

	public static Vector3 TriangleCenter(Vector3 a, Vector3 b, Vector3 c)
	{
		return (a + b + c) / 3;
	}

	// Reads a Vector3 as Vector3.ToString writes it, "(x, y, z)".
	public static Vector3 parseVector3(string text)
	{
		string[] parts = text.Trim().TrimStart('(').TrimEnd(')').Split(',');
		return new Vector3(ParseFloat(parts[0]), ParseFloat(parts[1]), ParseFloat(parts[2]));
	}

	public static Transform DeepSearch(this Transform root, string name)
	{
		return deepSearch.Find(root, name);
	}

	private static float ParseFloat(string text)
	{
		return float.Parse(text.Trim(), CultureInfo.InvariantCulture);
	}

	private static string FloatToString(float value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}
}
