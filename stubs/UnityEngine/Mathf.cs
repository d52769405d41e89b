// Stand-in for the Unity engine: Mathf, float math helpers.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Exp(float p) { return (float)Math.Exp(p); }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

		// Halves go to the even neighbour, as System.Math.Round does.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
		}

		// Classic 2D gradient noise on a unit lattice, mapped to 0..1 (0.5 on lattice points).
		public static float PerlinNoise(float x, float y)
		{
			double fx = Math.Floor(x), fy = Math.Floor(y);
			int ix = (int)(long)fx & 255, iy = (int)(long)fy & 255;
			double dx = x - fx, dy = y - fy;
			double u = Fade(dx), v = Fade(dy);
			double n00 = Grad(Perm[Perm[ix] + iy], dx, dy);
			double n10 = Grad(Perm[Perm[ix + 1] + iy], dx - 1, dy);
			double n01 = Grad(Perm[Perm[ix] + iy + 1], dx, dy - 1);
			double n11 = Grad(Perm[Perm[ix + 1] + iy + 1], dx - 1, dy - 1);
			double n0 = n00 + (n10 - n00) * u, n1 = n01 + (n11 - n01) * u;
			double n = n0 + (n1 - n0) * v;
			// The result is clamped to 0..1 here, while Unity's PerlinNoise may return values
			// slightly below 0 or slightly above 1.
			return Clamp01((float)(0.5 + n * 0.7071067811865476));
		}

		static double Fade(double t) { return t * t * t * (t * (t * 6 - 15) + 10); }

		// One of eight unit gradients, dotted with the offset.
		static double Grad(int hash, double dx, double dy)
		{
			double a = (hash & 7) * (Math.PI / 4.0) + Math.PI / 8.0;
			return Math.Cos(a) * dx + Math.Sin(a) * dy;
		}

		static readonly int[] Perm = MakePerm();

		// A fixed shuffle of 0..255 (own LCG), repeated to 512 entries.
		static int[] MakePerm()
		{
			int[] p = new int[512];
			for (int i = 0; i < 256; i++) p[i] = i;
			uint s = 0x2545F491u;
			for (int i = 255; i > 0; i--)
			{
				s = s * 1664525u + 1013904223u;
				int j = (int)((s >> 8) % (uint)(i + 1));
				int t = p[i]; p[i] = p[j]; p[j] = t;
			}
			for (int i = 0; i < 256; i++) p[256 + i] = p[i];
			return p;
		}
	}
}
