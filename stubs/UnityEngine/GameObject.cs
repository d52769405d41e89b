// Stand-in for the Unity engine: GameObject (components, activity, tags, Find, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, registered, isTemplate;
		/// <summary>
		/// Accepts any string, unlike Unity, which throws when a tag that is not defined is
		/// assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			AddTransform(new Transform());
			isTemplate = Host.buildingTemplate;
			if (register && !isTemplate) Register();
		}

		void AddTransform(Transform t) { t.owner = this; components.Insert(0, t); }

		public Transform transform { get { return (Transform)components[0]; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelf && (transform.parent == null ? registered : transform.parent.gameObject.activeInHierarchy); }
		}

		internal void Register()
		{
			if (isTemplate || registered) return;
			registered = true;
			Host.objects.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Register();
		}

		internal void Activate()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (!c.awoken && !c.destroyed) { c.awoken = true; Host.Call(c, "Awake"); if (!(c is Behaviour b) || b.enabled) Host.Call(c, "OnEnable"); }
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Activate();
		}

		void Deactivate()
		{
			foreach (Transform child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Deactivate();
			foreach (Component c in components.ToArray())
				if (c.awoken && (!(c is Behaviour b) || b.enabled)) Host.Call(c, "OnDisable");
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			if (!value && was) Deactivate();
			activeSelf = value;
			if (value && activeInHierarchy) Reenable(this);
		}

		static void Reenable(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!c.awoken) { c.awoken = true; Host.Call(c, "Awake"); if (!(c is Behaviour b0) || b0.enabled) Host.Call(c, "OnEnable"); }
				else if (!(c is Behaviour b) || b.enabled) Host.Call(c, "OnEnable");
			}
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) Reenable(child.gameObject);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			if (c is Transform t)
			{
				Transform old = transform;
				t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
				t.parentTransform = old.parentTransform; t.children = old.children;
				foreach (Transform child in t.children) child.parentTransform = t;
				if (t.parentTransform != null) t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
				components.RemoveAt(0);
				AddTransform(t);
				return t;
			}
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy) { c.awoken = true; Host.Call(c, "Awake"); Host.Call(c, "OnEnable"); }
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type type)
		{
			var list = new List<Component>();
			Collect(this, type, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }
		static void Collect(GameObject go, Type type, List<Component> list)
		{
			if (!go.activeInHierarchy && !go.isTemplate) return;
			list.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
			foreach (Transform child in go.transform.children) Collect(child.gameObject, type, list);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			if (Host.Message(this, methodName, value) == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			if (Broadcast(this, methodName, value) == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static int Broadcast(GameObject go, string methodName, object value)
		{
			if (!go.activeInHierarchy) return 0;
			int n = Host.Message(go, methodName, value);
			foreach (Transform child in go.transform.children.ToArray()) n += Broadcast(child.gameObject, methodName, value);
			return n;
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Host.objects)
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				for (; i >= 0; i--) { t = t.parent; if (t == null || t.name != path[i]) break; }
				if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
	}
}
