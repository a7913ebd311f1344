// The game's eased interpolation: each form maps t (clamped to 0..1) through its curve, then
// interpolates from start to end.
using UnityEngine;

public static class Mathfx
{
	// Smooth start and smooth stop: 3t² - 2t³.
	public static float Hermite(float start, float end, float t)
	{
		t = Mathf.Clamp01(t);
		return start + (end - start) * (t * t * (3 - 2 * t));
	}

	// Fast start, smooth stop: a quarter sine wave.
	public static Vector3 Vec3Sinerp(Vector3 start, Vector3 end, float t)
	{
		t = Mathf.Clamp01(t);
		return start + (end - start) * Mathf.Sin(t * Mathf.PI * 0.5f);
	}

	// Springs past the end and settles back on it.
	public static Vector3 Vec3Berp(Vector3 start, Vector3 end, float t)
	{
		t = Mathf.Clamp01(t);
		t = (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1 - t, 2.2f) + t) * (1 + 1.2f * (1 - t));
		return start + (end - start) * t;
	}

	// Slow start that speeds up to the end: t³.
	public static Vector3 Vec3Cube(Vector3 start, Vector3 end, float t)
	{
		t = Mathf.Clamp01(t);
		return start + (end - start) * (t * t * t);
	}

	public static Vector3 Vec3Climb(Vector3 start, Vector3 end, float t)
	{
		return start + (end - start) * Climb(t);
	}

	public static Quaternion QuatClimb(Quaternion start, Quaternion end, float t)
	{
		return Quaternion.Slerp(start, end, Climb(t));
	}

	// Cubic ease in and out: slow start, fast middle, slow stop.
	private static float Climb(float t)
	{
		t = Mathf.Clamp01(t);
		if (t < 0.5f)
		{
			return 4 * t * t * t;
		}
		float u = 2 - 2 * t;
		return 1 - u * u * u / 2;
	}
}
