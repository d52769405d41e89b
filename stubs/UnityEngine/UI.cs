// Stand-in for the Unity engine: UI (Canvas, RectTransform; UnityEngine.UI Graphic, Text, Image, Button; UnityEngine.EventSystems EventSystem, PointerEventData, RaycastResult); nothing is laid out.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		static EventSystem shared;
		public static EventSystem current { get { return shared ?? (shared = new EventSystem()); } }
		/// <summary>
		/// Always empties the list, so nothing is ever hit, unlike Unity, which fills it with
		/// raycast hits.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
	}

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult { }
}
