// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip and WrapMode (every clip is a blank placeholder, 1 s long unless the host gives its length).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		internal string name;
		internal bool playing;
		public float time;
		public float speed = 1f;
		public WrapMode wrapMode;
		public float length { get { return Animation.Length(name); } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();
		internal static readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
		static Animation() { Host.Resetting += lengths.Clear; }
		internal static float Length(string clip) { return lengths.TryGetValue(clip, out float l) ? l : 1f; }

		/// <summary>
		/// An unknown name creates and returns a new state here, unlike Unity, which returns null.
		/// </summary>
		public AnimationState this[string name] { get { return State(name); } }
		public bool isPlaying { get { return states.Any(s => s.playing); } }
		public bool IsPlaying(string name) { return states.Any(s => s.name == name && s.playing); }

		AnimationState State(string name)
		{
			AnimationState s = states.Find(x => x.name == name);
			if (s == null) states.Add(s = new AnimationState { name = name });
			return s;
		}

		public bool Play() { return Play(clip != null ? clip.name : states.Count > 0 ? states[0].name : "Default"); }
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			foreach (AnimationState o in states) if (o != s && o.playing) { o.playing = false; o.time = 0f; }
			if (!s.playing && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) s.time = s.speed >= 0f ? 0f : s.length;
			s.playing = true;
			return true;
		}
		/// <summary>
		/// Switches at once and ignores fadeLength, unlike Unity, which blends over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }
		public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0f; } }
		public void Stop(string name) { foreach (AnimationState s in states) if (s.name == name) { s.playing = false; s.time = 0f; } }

		internal override void OnCloned(Component original)
		{
			states = states.Select(s => new AnimationState { name = s.name, playing = s.playing, time = s.time, speed = s.speed, wrapMode = s.wrapMode }).ToList();
		}

		internal static void StepAll()
		{
			float dt = Time.deltaTime;
			foreach (Animation a in Host.Live<Animation>())
			{
				if (!a.enabled) continue;
				foreach (AnimationState s in a.states)
				{
					if (!s.playing) continue;
					s.time += dt * s.speed;
					if ((s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once) && (s.speed >= 0f ? s.time > s.length : s.time < 0f)) s.playing = false;
				}
			}
		}
	}
}
