// Stand-in for the Unity engine: physics (Collider, CapsuleCollider, Rigidbody, Collision, ContactPoint, Ray, RaycastHit, Physics) with axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal Vector3 Min { get { return transform.position - Half; } }
		internal Vector3 Max { get { return transform.position + Half; } }
		/// <summary>
		/// Every collider, CapsuleCollider included, is an axis-aligned box of lossyScale centred
		/// on the transform position, ignoring rotation and shape, where Unity uses the real
		/// collider geometry.
		/// </summary>
		internal Vector3 Half { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f; } }
	}

	public class CapsuleCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public float mass = 1f;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		const float Gravity = -9.81f, Touch = 1e-4f;
		static HashSet<Pair> overlapping = new HashSet<Pair>();
		static readonly HashSet<Pair> ignored = new HashSet<Pair>();

		static Physics() { Host.Resetting += () => { overlapping.Clear(); ignored.Clear(); }; }

		readonly struct Pair : IEquatable<Pair>
		{
			readonly Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
			public override int GetHashCode() { return a.GetHashCode() ^ b.GetHashCode(); }
		}

		static Pair Key(Collider a, Collider b) { return new Pair(a, b); }
		static bool Ignored(Collider a, Collider b) { return ignored.Contains(Key(a, b)); }
		static bool Related(Transform a, Transform b)
		{
			for (Transform t = a; t != null; t = t.parent) if (t == b) return true;
			for (Transform t = b; t != null; t = t.parent) if (t == a) return true;
			return false;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2));
		}

		static List<Collider> Enabled() { return Host.Live<Collider>().Where(c => c.enabled).ToList(); }

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			bool found = false;
			foreach (Collider c in Enabled())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (RayBox(origin, dir, c.Min, c.Max, out float t, out Vector3 normal) && t <= maxDistance && (!found || t < hitInfo.distance))
				{
					found = true;
					hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = c };
				}
			}
			return found;
		}

		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
		{
			tEnter = float.NegativeInfinity; normal = Vector3.zero;
			float tExit = float.PositiveInfinity;
			bool inside = true;
			for (int i = 0; i < 3; i++)
			{
				float oi = Axis(o, i), di = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
				if (oi <= lo || oi >= hi) inside = false;
				if (di == 0f) { if (oi < lo || oi > hi) return false; continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tEnter) { tEnter = t1; normal = Vector3.zero; SetAxis(ref normal, i, di > 0 ? -1f : 1f); }
				if (t2 < tExit) tExit = t2;
			}
			return !inside && tEnter >= 0f && tEnter <= tExit;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
		static void SetAxis(ref Vector3 v, int i, float value) { if (i == 0) v.x = value; else if (i == 1) v.y = value; else v.z = value; }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Enabled().Where(c =>
			{
				Vector3 min = c.Min, max = c.Max;
				Vector3 p = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
				return (p - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x <= bmax.x + Touch && amax.x >= bmin.x - Touch && amin.y <= bmax.y + Touch && amax.y >= bmin.y - Touch
				&& amin.z <= bmax.z + Touch && amax.z >= bmin.z - Touch;
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			List<Collider> colliders = Enabled();
			List<Rigidbody> bodies = Host.Live<Rigidbody>().ToList();
			foreach (Rigidbody rb in bodies)
			{
				if (rb.isKinematic) continue;
				Transform tr = rb.transform;
				rb.velocity = rb.velocity + new Vector3(0f, Gravity * dt, 0f);
				Vector3 before = tr.position, after = before + rb.velocity * dt;
				Collider own = colliders.FirstOrDefault(c => c.gameObject == rb.gameObject && !c.isTrigger);
				// Only a downward landing on top of another non-trigger box is resolved, so
				// sideways and upward moves pass through other colliders, unlike Unity's solver,
				// which pushes bodies apart in every direction.
				if (own != null && rb.velocity.y <= 0f)
				{
					Vector3 h = own.Half;
					float top = float.NegativeInfinity;
					foreach (Collider o in colliders)
					{
						if (o.isTrigger || Related(o.transform, tr) || Ignored(own, o)) continue;
						Vector3 omin = o.Min, omax = o.Max;
						if (after.x - h.x >= omax.x || after.x + h.x <= omin.x || after.z - h.z >= omax.z || after.z + h.z <= omin.z) continue;
						if (before.y >= omax.y && after.y - h.y <= omax.y && omax.y > top) top = omax.y;
					}
					if (top > float.NegativeInfinity) { after.y = top + h.y; rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z); }
				}
				tr.position = after;
				float w = rb.angularVelocity.magnitude;
				if (w > 0f) tr.rotation = Quaternion.AngleAxis(w * dt * 57.29578f, rb.angularVelocity / w) * tr.rotation;
			}

			var now = new HashSet<Pair>();
			var enters = new List<(Collider, Collider)>();
			foreach (Rigidbody rb in bodies)
				foreach (Collider a in colliders.Where(c => c.gameObject == rb.gameObject))
					foreach (Collider b in colliders)
					{
						if (b.gameObject == a.gameObject || Related(a.transform, b.transform) || Ignored(a, b) || !Overlap(a, b)) continue;
						var key = Key(a, b);
						if (now.Add(key) && !overlapping.Contains(key)) enters.Add((a, b));
					}
			overlapping = now;

			// Only Enter messages are ever sent; Unity also sends Stay and Exit messages for
			// triggers and collisions, which never arrive here.
			foreach (var (a, b) in enters)
			{
				if (!Alive(a) || !Alive(b)) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Host.Message(a.gameObject, "OnTriggerEnter", b);
					if (Alive(a) && Alive(b)) Host.Message(b.gameObject, "OnTriggerEnter", a);
					continue;
				}
				ContactPoint contact = Contact(a, b);
				Host.Message(a.gameObject, "OnCollisionEnter", new Collision { collider = b, gameObject = b.gameObject, contacts = new[] { contact } });
				if (Alive(a) && Alive(b))
				{
					contact.normal = -contact.normal;
					Host.Message(b.gameObject, "OnCollisionEnter", new Collision { collider = a, gameObject = a.gameObject, contacts = new[] { contact } });
				}
			}
		}

		static bool Alive(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

		static ContactPoint Contact(Collider a, Collider b)
		{
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max, ac = a.transform.position, bc = b.transform.position;
			Vector3 point = Vector3.zero, normal = Vector3.zero;
			float least = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float lo = Math.Max(Axis(amin, i), Axis(bmin, i)), hi = Math.Min(Axis(amax, i), Axis(bmax, i));
				SetAxis(ref point, i, (lo + hi) * 0.5f);
				if (hi - lo < least) { least = hi - lo; axis = i; }
			}
			float sign = Axis(ac, axis) >= Axis(bc, axis) ? 1f : -1f;
			SetAxis(ref normal, axis, sign);
			SetAxis(ref point, axis, sign > 0 ? Axis(bmax, axis) : Axis(bmin, axis));
			return new ContactPoint { point = point, normal = normal };
		}
	}
}
