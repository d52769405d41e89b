// Stand-in for the Unity engine: audio (AudioSource, AudioClip as a blank 1 s placeholder, AudioSettings); nothing sounds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts 1 s here; Unity gives the clip's real length.
		/// </summary>
		public float length { get { return 1f; } }
	}

	public static class AudioSettings
	{
		public static double dspTime { get { return Time.unscaledTime; } }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f, pitch = 1f;
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		double end;

		public void Play() { PlayScheduled(AudioSettings.dspTime); }
		public void PlayScheduled(double time) { isPlaying = true; end = time + (clip != null ? clip.length : 1f); }

		internal static void StepAll()
		{
			foreach (AudioSource s in Host.Live<AudioSource>())
				if (s.isPlaying && !s.loop && AudioSettings.dspTime >= s.end) s.isPlaying = false;
		}
	}
}
