// Stand-in for part of the Unity engine: AudioClip, AudioSource and AudioListener (they keep their state; nothing is heard).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float startedAt = -1f;
		bool paused;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get { return isPlaying ? Time.unscaledTime - startedAt : 0f; } set { if (startedAt >= 0f) startedAt = Time.unscaledTime - value; } }

		public bool isPlaying
		{
			get
			{
				if (startedAt < 0f || paused || clip == null) return false;
				if (loop) return true;
				float len = clip.length / Math.Max(Math.Abs(pitch), 0.01f);
				return Time.unscaledTime - startedAt < len || Time.unscaledTime == startedAt;
			}
		}

		internal override void EngineAwake() { if (playOnAwake && clip != null && isEnabled) Play(); }

		public void Play() { startedAt = Time.unscaledTime; paused = false; }
		/// <summary>
		/// The delay is ignored and playback starts at once, while Unity first waits that many
		/// samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { startedAt = -1f; paused = false; }
		public void Pause() { if (startedAt >= 0f) paused = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		/// <summary>
		/// Unity plays the clip from a temporary object at that point, but this stub does nothing.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
