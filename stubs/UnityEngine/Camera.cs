// Stand-in for the Unity engine: Camera (perspective projection from its transform onto the 1280 x 720 screen).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Always projects in perspective and never reads orthographicSize, unlike Unity, where an
	/// orthographic camera uses it.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f;
		public float aspect { get { return Screen.width / (float)Screen.height; } }

		public static Camera main
		{
			get { foreach (Camera c in Host.Live<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c; return null; }
		}

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = TanHalfFov * l.z;
			return new Vector3(l.x / (h * aspect) * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = TanHalfFov * position.z;
			var l = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float h = TanHalfFov;
			var d = new Vector3((position.x / Screen.width - 0.5f) * 2f * h * aspect, (position.y / Screen.height - 0.5f) * 2f * h, 1f);
			return new Ray(transform.position, transform.rotation * d);
		}
	}
}
