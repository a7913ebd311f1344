// The game's gradient noise (Perlin): smooth values in about -1..1 that vary continuously with
// the position, the same for the same position.
using System;

[Serializable]
public class Perlin
{
	private int[] perm = new int[512];

	public Perlin()
	{
		// A fixed shuffle, so every run and every peer gets the same noise.
		Random random = new Random(1024);
		int[] table = new int[256];
		for (int i = 0; i < 256; i++)
		{
			table[i] = i;
		}
		for (int i = 255; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int swap = table[i];
			table[i] = table[j];
			table[j] = swap;
		}
		for (int i = 0; i < 512; i++)
		{
			perm[i] = table[i & 255];
		}
	}

	public float Noise(float x, float y)
	{
		int xi = (int)Math.Floor(x);
		int yi = (int)Math.Floor(y);
		float xf = x - xi;
		float yf = y - yi;
		xi &= 255;
		yi &= 255;
		float u = Fade(xf);
		float v = Fade(yf);
		int a = perm[xi] + yi;
		int b = perm[xi + 1] + yi;
		float bottom = Lerp(u, Grad(perm[a], xf, yf), Grad(perm[b], xf - 1, yf));
		float top = Lerp(u, Grad(perm[a + 1], xf, yf - 1), Grad(perm[b + 1], xf - 1, yf - 1));
		return Lerp(v, bottom, top);
	}

	private static float Fade(float t)
	{
		return t * t * t * (t * (t * 6 - 15) + 10);
	}

	private static float Lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}

	// One of eight gradient directions, chosen by the hash, dotted with the offset.
	private static float Grad(int hash, float x, float y)
	{
		int h = hash & 7;
		float u = h < 4 ? x : y;
		float v = h < 4 ? y : x;
		return ((h & 1) != 0 ? -u : u) + ((h & 2) != 0 ? -v : v);
	}
}
