// Stand-in for the Unity engine: Resources, loading prefabs from Resources/<path>.json and blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
		static Resources() { Host.Resetting += templates.Clear; }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				// A path with no JSON file still yields an empty GameObject template named after
				// it, whereas Unity's Resources.Load returns null when nothing exists at the path.
				if (!templates.TryGetValue(path, out GameObject template) || template.destroyed)
					templates[path] = template = File.Exists(file) ? Build(Path.GetFileName(path), File.ReadAllText(file)) : Template(() => new GameObject(Path.GetFileName(path)));
				return template;
			}
			// Any other type always gets a new blank instance named by the path, never null,
			// unlike Unity, which returns null when no such asset exists.
			var asset = (Object)Activator.CreateInstance(systemTypeInstance);
			asset.name = path;
			return asset;
		}

		static GameObject Template(Func<GameObject> make)
		{
			bool was = Host.buildingTemplate;
			Host.buildingTemplate = true;
			try { return make(); }
			finally { Host.buildingTemplate = was; }
		}

		static GameObject Build(string name, string json)
		{
			return Template(() =>
			{
				JsonElement root = JsonDocument.Parse(json).RootElement;
				var fields = new List<Action<GameObject>>();
				GameObject go = Node(name, root, null, fields);
				foreach (var set in fields) set(go);
				return go;
			});
		}

		static GameObject Node(string name, JsonElement node, Transform parent, List<Action<GameObject>> fields)
		{
			var go = new GameObject(node.TryGetProperty("name", out JsonElement n) ? n.GetString() : name);
			if (parent != null) go.transform.parent = parent;
			if (node.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
			if (node.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
			if (node.TryGetProperty("active", out JsonElement active)) go.activeSelf = active.GetBoolean();
			if (node.TryGetProperty("components", out JsonElement components))
				foreach (JsonElement entry in components.EnumerateArray())
				{
					string typeName = entry.GetProperty("type").GetString();
					Type type = FindType(typeName) ?? throw new InvalidDataException("Unknown component type " + typeName + " in prefab " + name);
					Component c = type == typeof(Transform) ? go.transform : go.GetComponent(type) is Transform t && type.IsInstanceOfType(t) ? t : go.AddComponent(type);
					foreach (JsonProperty p in entry.EnumerateObject())
					{
						if (p.Name == "type") continue;
						JsonProperty prop = p;
						fields.Add(root => SetMember(c, prop.Name, prop.Value, root));
					}
				}
			if (node.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) Node("GameObject", child, go.transform, fields);
			return go;
		}

		static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (string full in new[] { name, "UnityEngine." + name, "UnityEngine.UI." + name })
				{
					Type t = a.GetType(full);
					if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
				}
			return null;
		}

		static void SetMember(Component c, string member, JsonElement value, GameObject root)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo f = null; PropertyInfo p = null;
			for (Type t = c.GetType(); t != null && f == null && p == null; t = t.BaseType)
			{
				f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
				if (f == null) p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
			}
			if (f == null && p == null) throw new InvalidDataException("No member " + member + " on " + c.GetType().Name);
			Type type = f != null ? f.FieldType : p.PropertyType;
			object v = Value(type, value, root);
			if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
		}

		static object Value(Type type, JsonElement value, GameObject root)
		{
			if (type.IsArray && value.ValueKind == JsonValueKind.Array && !IsVector(type))
			{
				JsonElement[] items = value.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(Value(type.GetElementType(), items[i], root), i);
				return a;
			}
			if (IsVector(type))
			{
				float[] xs = value.EnumerateArray().Select(e => e.GetSingle()).Concat(new float[4]).ToArray();
				if (type == typeof(Vector2)) return new Vector2(xs[0], xs[1]);
				if (type == typeof(Vector3)) return new Vector3(xs[0], xs[1], xs[2]);
				if (type == typeof(Vector4)) return new Vector4(xs[0], xs[1], xs[2], xs[3]);
				return new Color(xs[0], xs[1], xs[2], value.GetArrayLength() > 3 ? xs[3] : 1f);
			}
			if (typeof(Object).IsAssignableFrom(type) && value.ValueKind == JsonValueKind.String)
			{
				string path = value.GetString();
				if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				{
					Transform t = path == "" ? root.transform : root.transform.Find(path) ?? throw new InvalidDataException("No object " + path + " in prefab " + root.name);
					return type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
				}
				return Load(path, type);
			}
			if (type.IsEnum) return Enum.Parse(type, value.GetString());
			if (type == typeof(string)) return value.GetString();
			if (type == typeof(bool)) return value.GetBoolean();
			return Convert.ChangeType(value.GetDouble(), type);
		}

		static bool IsVector(Type t) { return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color); }
	}
}
