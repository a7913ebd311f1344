// The game's smooth random drift: a vector of multifractal Perlin noise that moves slowly with
// game time.
using UnityEngine;

public static class SmoothRandom
{
	private static Perlin noise;

	// Octave settings of the multifractal: roughness, frequency step per octave, octave count.
	private const float roughness = 1.27f;

	private const float lacunarity = 2.04f;

	private const float octaves = 8.36f;

	public static Vector3 GetVector3(float speed)
	{
		return GetVector3(speed, 15.73f, 63.94f, 0.2f, 0.58f);
	}

	// Each axis samples the noise along its own line (frac1..3); offset lifts every octave.
	public static Vector3 GetVector3(float speed, float frac1, float frac2, float frac3, float offset)
	{
		float time = Time.time * 0.01f * speed;
		return new Vector3(HybridMultifractal(time, frac1, offset), HybridMultifractal(time, frac2, offset), HybridMultifractal(time, frac3, offset));
	}

	// Each octave doubles (lacunarity) the frequency and adds less, weighted by the octaves
	// before it, so the result is smooth where it is low and rougher where it is high.
	private static float HybridMultifractal(float x, float y, float offset)
	{
		if (noise == null)
		{
			noise = new Perlin();
		}
		int whole = (int)octaves;
		float result = noise.Noise(x, y) + offset;
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;
		int i = 1;
		for (; i < whole; i++)
		{
			if (weight > 1)
			{
				weight = 1;
			}
			float signal = (noise.Noise(x, y) + offset) * Mathf.Pow(lacunarity, -i * roughness);
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}
		result += (octaves - whole) * noise.Noise(x, y) * Mathf.Pow(lacunarity, -i * roughness);
		return result;
	}
}
