// Stand-in for the Unity engine: Time, Input, Application, Screen, Debug, PlayerPrefs, GUI, device info, enums and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { None, Return, Q, W, E, I, K, M, N, O, P, V, BackQuote, LeftArrow, RightArrow, LeftAlt, RightAlt }

	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = timeSinceLevelLoad = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime; timeSinceLevelLoad += deltaTime;
			unscaledTime += dt; realtimeSinceStartup += dt;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.mousePosition; } }
		public static bool simulateMouseWithTouches { get; set; } = true;
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Host.mouseUp; }
		public static bool GetMouseButton(int button) { return button == 0 && (Host.mouseHeld || Host.mouseUp); }
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
		/// <summary>
		/// Same as GetKeyDown in this stub: true only in the frame the key was pressed, unlike
		/// Unity, where GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return Host.keysDown.Contains(key); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Always false in this stub, unlike Unity, where it is true while a level loads.
		/// </summary>
		public static bool isLoadingLevel { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath
		{
			get { string p = Path.Combine(AppContext.BaseDirectory, "persistentData"); Directory.CreateDirectory(p); return p; }
		}
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		public static void LoadLevel(int index) { Host.LoadLevel(Host.SceneName(index)); }
		public static bool CanStreamedLevelBeLoaded(string name) { return Host.HasScene(name); }
		/// <summary>
		/// Writes an empty file, unlike Unity, which saves an image of the screen there.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize) { File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 x 720 in this stub, unlike Unity, where it follows the real window.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool fullScreen { get; set; } = true;
	}

	/// <summary>
	/// Always true here whatever the device, unlike Unity.
	/// </summary>
	public static class SystemInfo { public static bool supportsVibration { get { return true; } } }
	/// <summary>
	/// Only counts the call for Host.Vibrations; nothing vibrates.
	/// </summary>
	public static class Handheld { public static void Vibrate() { Host.vibrations++; } }

	public static class GUI
	{
		public static readonly List<string> labels = new List<string>();
		/// <summary>
		/// Only records the text in labels; nothing is drawn, unlike Unity.
		/// </summary>
		public static void Label(Rect position, string text) { labels.Add(text); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Write("Error: " + message); }
		static void Write(string line) { Console.WriteLine(line); Host.Log.Add(line); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static PlayerPrefs()
		{
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : (object)p[2];
			}
		}

		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" +
				(p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));
		}
	}
}
