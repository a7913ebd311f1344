// Stand-in for UnityEngine.Random: the engine's random numbers, from one System.Random that `seed` restarts.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed = Environment.TickCount;
		static System.Random generator = new System.Random(currentSeed);

		// Setting the seed restarts the sequence, so the same seed gives the same numbers.
		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		// A float in 0..1, both ends included.
		public static float value
		{
			get { return generator.Next(0x1000001) / (float)0x1000000; }
		}

		// A float in min..max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An int from min up to but not including max (min when they are equal; counts down when max < min).
		public static int Range(int min, int max)
		{
			if (min < max)
				return (int)(min + generator.NextInt64((long)max - min));
			if (min > max)
				return (int)(min - generator.NextInt64((long)min - max));
			return min;
		}

		// A point inside the sphere of radius 1.
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
						return p;
				}
			}
		}

		// A point on the surface of the sphere of radius 1.
		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					float sqr = p.sqrMagnitude;
					if (sqr <= 1f && sqr > 1E-06f)
						return p / (float)Math.Sqrt(sqr);
				}
			}
		}

	}
}
