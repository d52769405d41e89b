// Stand-in for the Unity engine: Host, the engine's own part (scenes, the frame loop, input, the log) for the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float due, repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		internal static bool buildingTemplate, inFrame;
		static string pendingLevel;
		internal static bool mouseDown, mouseUp, mouseHeld, nextMouseDown, nextMouseUp;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeysDown = new HashSet<KeyCode>();
		internal static Vector3 mousePosition;
		internal static int vibrations;

		public static readonly List<string> Log = new List<string>();
		internal static event Action Resetting;

		public static int Vibrations { get { return vibrations; } }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Kill(go);
			objects.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear(); Log.Clear();
			PlayerPrefs.values.Clear();
			Time.Reset();
			Application.loadedLevelName = ""; Application.loadedLevel = -1; pendingLevel = null; inFrame = false;
			mouseDown = mouseUp = mouseHeld = nextMouseDown = nextMouseUp = false;
			keysDown.Clear(); nextKeysDown.Clear(); mousePosition = Vector3.zero; vibrations = 0;
			Resetting?.Invoke();
		}

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		internal static bool HasScene(string name) { return scenes.Any(s => s.Key == name); }
		internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : "#" + index; }

		internal static void LoadLevel(string name)
		{
			if (inFrame) { pendingLevel = name; return; }
			foreach (GameObject go in objects.ToArray()) if (!go.transform.root.gameObject.keep) Kill(go);
			invokes.RemoveAll(i => i.target.destroyed);
			destroys.RemoveAll(d => d.Key.destroyed);
			int index = scenes.FindIndex(s => s.Key == name);
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			Time.timeSinceLevelLoad = 0f;
			// An unknown name unloads the current scene and leaves an empty one, unlike Unity,
			// which reports an error and keeps the current scene.
			if (index < 0) Debug.Log("Level '" + name + "' is not in the build: an empty scene is loaded.");
			else scenes[index].Value();
		}

		// The length of the art's clip of that name (every clip is 1 s long unless given here).
		public static void ClipLength(string clip, float seconds) { Animation.lengths[clip] = seconds; }

		public static void MouseDown(Vector3 screen) { mousePosition = screen; nextMouseDown = true; mouseHeld = true; }
		public static void MouseMove(Vector3 screen) { mousePosition = screen; }
		public static void MouseUp() { nextMouseUp = true; mouseHeld = false; }
		public static void KeyDown(KeyCode key) { nextKeysDown.Add(key); }

		public static void Frame(float deltaTime = 0.02f)
		{
			inFrame = true;
			Time.Advance(deltaTime);
			mouseDown = nextMouseDown; mouseUp = nextMouseUp; nextMouseDown = nextMouseUp = false;
			keysDown.Clear(); keysDown.UnionWith(nextKeysDown); nextKeysDown.Clear();

			foreach (Behaviour b in Live<Behaviour>())
				if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			Physics.Step();
			Loop("Update");
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToArray())
			{
				if (i.repeat >= 0f) i.due += Math.Max(i.repeat, 0.0001f); else invokes.Remove(i);
				if (!i.target.destroyed) Call(i.target, i.method);
			}
			invokes.RemoveAll(i => i.target.destroyed);
			Animation.StepAll();
			AudioSource.StepAll();
			Loop("LateUpdate");
			// OnGUI runs once per frame here, unlike Unity, which can call it several times in one
			// frame, once for each GUI event.
			Loop("OnGUI");
			foreach (Camera cam in Live<Camera>()) Message(cam.gameObject, "OnPostRender", null);

			foreach (var d in destroys.Where(d => d.Value <= Time.time).ToArray()) { destroys.Remove(d); Kill(d.Key); }
			mouseDown = mouseUp = false; keysDown.Clear();
			inFrame = false;
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadLevel(level); }
		}

		static void Loop(string method)
		{
			foreach (Behaviour b in Live<Behaviour>())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, method);
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToList();
		}

		internal static void ScheduleDestroy(Object obj, float due) { destroys.Add(new KeyValuePair<Object, float>(obj, due)); }

		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) foreach (Component c in go.components) if (c.awoken && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
				foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component comp && !(comp is Transform))
			{
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
				methods[key] = found = list.ToArray();
			}
			return found;
		}

		internal static int Call(Component c, string name, object arg = null)
		{
			if (!(c is MonoBehaviour)) return 0;
			MethodInfo[] found = Methods(c.GetType(), name);
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
				try { m.Invoke(c, args); }
				catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			}
			return found.Length;
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (value is IConvertible && (type.IsPrimitive || type == typeof(string))) return System.Convert.ChangeType(value, type);
			return value;
		}

		internal static int Message(GameObject go, string method, object arg)
		{
			int n = 0;
			foreach (Component c in go.components.ToArray()) if (!c.destroyed) n += Call(c, method, arg);
			return n;
		}
	}
}
