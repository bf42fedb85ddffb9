// Stand-in for part of the Unity engine: particles, text meshes and the old GUIText element (values only).
using System;

namespace UnityEngine
{

	public class ParticleSystem : Component
	{
		bool playing, paused;
		int emitted;
		/// <summary>
		/// This stays true until Stop or Pause, while Unity's system stops on its own once a run
		/// that does not loop ends.
		/// </summary>
		public bool isPlaying { get { return playing && !paused; } }
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		internal override void EngineAwake() { if (playOnAwake) playing = true; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; paused = false; ForChildren(withChildren, p => p.Play(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing = false; paused = false; ForChildren(withChildren, p => p.Stop(false)); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { paused = true; ForChildren(withChildren, p => p.Pause(false)); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { emitted = 0; ForChildren(withChildren, p => p.Clear(false)); }
		public void Emit(int count) { emitted += count; }
		void ForChildren(bool withChildren, Action<ParticleSystem> act)
		{
			if (!withChildren) return;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) act(p);
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Unity spawns particles here, but this stub discards the call.
		/// </summary>
		public void Emit() { }
		public void Emit(int count) { }
	}

	public class ParticleRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
	}


	public sealed class GUIText : Behaviour
	{
		public string text { get; set; } = "";
		public Material material { get; set; }
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 pixelOffset { get; set; }
	}

}
