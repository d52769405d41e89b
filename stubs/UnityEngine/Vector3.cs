// Stand-in for the Unity engine: Vector3, a 3D vector in left-handed world space (y up, z forward).
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public void Normalize() { this = normalized; }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 ClampMagnitude(Vector3 v, float maxLength)
		{
			return v.sqrMagnitude > maxLength * maxLength ? v.normalized * maxLength : v;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0f) return target;
			return current + d / m * maxDistanceDelta;
		}

		// Direction turns by angle at a constant rate, length goes linearly from |a| to |b|.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			double la = a.magnitude, lb = b.magnitude;
			if (la < 1e-6 || lb < 1e-6) return Lerp(a, b, t);
			double angle = Math.Acos(Math.Clamp(Dot(a, b) / (la * lb), -1.0, 1.0));
			return TurnToward(a / (float)la, b / (float)lb, angle, angle * t) * (float)(la + (lb - la) * t);
		}

		// Turns current toward target by at most maxRadiansDelta and changes its length toward
		// the target's by at most maxMagnitudeDelta. A negative angle step turns away from target.
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			double lc = current.magnitude, lt = target.magnitude;
			if (lc < 1e-6 || lt < 1e-6) return MoveTowards(current, target, maxMagnitudeDelta);
			double angle = Math.Acos(Math.Clamp(Dot(current, target) / (lc * lt), -1.0, 1.0));
			double step = Math.Max(Math.Min(angle, maxRadiansDelta), angle - Math.PI);
			double dl = lt - lc;
			double len = Math.Abs(dl) <= maxMagnitudeDelta ? lt : lc + Math.Sign(dl) * maxMagnitudeDelta;
			return TurnToward(current / (float)lc, target / (float)lt, angle, step) * (float)len;
		}

		// Unit vector a turned by step radians in the plane of unit vectors a and b (angle apart).
		static Vector3 TurnToward(Vector3 a, Vector3 b, double angle, double step)
		{
			if (step >= angle && angle > 0.0) return b;
			Vector3 perp = b - a * (float)Math.Cos(angle);
			if (perp.sqrMagnitude < 1e-12f)
			{
				if (Math.Abs(step) < 1e-9) return a;
				perp = Cross(a, Math.Abs(a.y) < 0.99f ? up : right);
			}
			perp = perp.normalized;
			return (a * (float)Math.Cos(step) + perp * (float)Math.Sin(step)).normalized;
		}

		// Critically damped spring toward target over about smoothTime seconds of Time.deltaTime
		// (exp(-omega*dt) by its cubic approximation); never overshoots the target.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			float deltaTime = Time.deltaTime;
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float k = omega * deltaTime;
			float exp = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + change * omega) * deltaTime;
			currentVelocity = (currentVelocity - temp * omega) * exp;
			Vector3 output = target + (change + temp) * exp;
			if (Dot(target - current, output - target) > 0f)
			{
				output = target;
				currentVelocity = zero;
			}
			return output;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) { return other is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z); }
		/// <summary>
		/// The hash differs from Unity's, which XORs the component hashes with bit shifts; equal
		/// vectors still hash alike here.
		/// </summary>
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
	}
}
