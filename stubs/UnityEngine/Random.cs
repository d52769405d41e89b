// Stand-in for the Unity engine: Random, the engine's shared random generator.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// min inclusive, max exclusive (min when they are equal).
		public static int Range(int min, int max)
		{
			if (max > min) return rng.Next(min, max);
			if (max < min) return min - rng.Next(0, min - max);
			return min;
		}

		// Both ends inclusive.
		public static float Range(float min, float max)
		{
			float t = (float)(rng.Next() / (double)(int.MaxValue - 1));
			float v = min + (max - min) * t;
			float lo = Math.Min(min, max), hi = Math.Max(min, max);
			return v < lo ? lo : v > hi ? hi : v;
		}

		// Uniformly distributed over all rotations.
		public static Quaternion rotation
		{
			get
			{
				double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2 * Math.PI, u3 = rng.NextDouble() * 2 * Math.PI;
				double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
