// The game's interpolation helpers for Vector2 and Color, t clamped to 0..1.
using UnityEngine;

public static class MathS
{
	public static Vector2 Vector2Lerp(Vector2 from, Vector2 to, float t)
	{
		t = Mathf.Clamp01(t);
		return new Vector2(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t);
	}

	public static Color ColorLerp(Color from, Color to, float t)
	{
		t = Mathf.Clamp01(t);
		return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
	}
}
