// Stand-in for part of the Unity engine: legacy Animation, AnimationState, AnimationClip and AnimationEvent.
// Clips are blank; a state plays for its clip's length, then stops, and sends the clip's events as it passes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public sealed class AnimationEvent
	{
		public string functionName { get; set; } = "";
		public float time { get; set; }
		public int intParameter { get; set; }
		public float floatParameter { get; set; }
		public string stringParameter { get; set; } = "";
		public Object objectReferenceParameter { get; set; }
		public AnimationState animationState { get; internal set; }
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> evts = new List<AnimationEvent>();
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public void AddEvent(AnimationEvent evt) { evts.Add(evt); evts.Sort((a, b) => a.time.CompareTo(b.time)); }
		public AnimationEvent[] events { get { return evts.ToArray(); } set { evts = new List<AnimationEvent>(value ?? new AnimationEvent[0]); } }
		internal override Object CloneObject() { AnimationClip c = (AnimationClip)base.CloneObject(); c.evts = new List<AnimationEvent>(evts); return c; }
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists) { return exists != null; }
	}

	public sealed class AnimationState : TrackedReference
	{
		internal bool playing;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : (playing ? 0f : 1f); } set { time = value * length; } }
		public WrapMode wrapMode { get; set; }
		public bool enabled { get { return playing; } set { playing = value; } }
		/// <summary>
		/// The weight is stored but never used for blending, unlike in Unity.
		/// </summary>
		public float weight { get; set; } = 1f;
		public int layer { get; set; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		static List<Animation> all = new List<Animation>();
		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public Animation() { all.Add(this); }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public int GetClipCount() { return states.Count; }
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode });
		}
		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }

		public bool isPlaying { get { return states.Exists(s => s.playing) || queue.Count > 0; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing || queue.Exists(q => q.name == name); }

		AnimationState StateFor(string name)
		{
			AnimationState s = this[name];
			if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
			return s;
		}

		public bool Play() { return clip != null && Play(StateForClip(clip).name); }
		public bool Play(string animation)
		{
			AnimationState s = StateFor(animation);
			if (s == null) return false;
			StopOthers(s);
			Begin(s);
			return true;
		}
		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
		/// <summary>
		/// fadeLength is ignored: the state starts at full effect and the others on its layer stop
		/// at once, where Unity blends their weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = StateFor(animation);
			if (s == null) return;
			StopOthers(s);
			if (!s.playing) Begin(s);
		}
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			AnimationState s = StateFor(animation);
			if (s == null) return null;
			// This returns the named state itself, whereas Unity's PlayQueued returns a duplicate
			// state made for the queued play.
			if (queue == QueueMode.PlayNow || !isPlaying) Begin(s);
			else this.queue.Add(s);
			return s;
		}
		/// <summary>
		/// fadeLength is ignored here too, so this acts exactly like PlayQueued.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }

		public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0f; } queue.Clear(); }
		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.playing = false; s.time = 0f; }
			queue.RemoveAll(q => q.name == name);
		}

		AnimationState StateForClip(AnimationClip c)
		{
			AnimationState s = states.Find(x => x.clip == c);
			if (s == null) { AddClip(c, c.name); s = this[c.name]; }
			return s;
		}

		// Play and CrossFade stop the other states of the same layer (Unity's default PlayMode.StopSameLayer)
		void StopOthers(AnimationState keep)
		{
			foreach (AnimationState s in states)
				if (s != keep && s.layer == keep.layer) { s.playing = false; s.time = 0f; }
			queue.Clear();
		}

		void Begin(AnimationState s)
		{
			s.time = 0f;
			s.playing = true;
			FireEvents(s, -1f, 0f);
		}

		void Tick(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.playing) continue;
				float before = s.time;
				s.time += dt * s.speed;
				float len = s.length;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				// PingPong wraps the same way as Loop here, whereas Unity plays every other pass
				// backwards.
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
				{
					if (len <= 0f) continue;
					if (s.time >= len) { FireEvents(s, before, len); before = -1f; s.time %= len; }
					FireEvents(s, before, s.time);
					continue;
				}
				FireEvents(s, before, Math.Min(s.time, Math.Max(len, 0f)));
				if (s.time >= len && mode != WrapMode.ClampForever) { s.playing = false; s.time = 0f; }
			}
			while (queue.Count > 0 && !states.Exists(s => s.playing))
			{
				AnimationState next = queue[0];
				queue.RemoveAt(0);
				Begin(next);
			}
		}

		// sends each event of the clip with before < time <= now
		void FireEvents(AnimationState s, float before, float now)
		{
			if (s.clip == null || s.clip.evts.Count == 0) return;
			foreach (AnimationEvent e in s.clip.evts.ToArray())
				if (e.time > before && e.time <= now) Send(e, s);
		}

		void Send(AnimationEvent e, AnimationState s)
		{
			e.animationState = s;
			bool found = false;
			foreach (Component c in gameObject.GetComponents(typeof(MonoBehaviour)))
			{
				MethodInfo m = null;
				foreach (MethodInfo x in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (x.Name == e.functionName && x.GetParameters().Length <= 1) { m = x; break; }
				if (m == null) continue;
				found = true;
				ParameterInfo[] ps = m.GetParameters();
				object arg = null;
				if (ps.Length == 1)
				{
					Type t = ps[0].ParameterType;
					if (t == typeof(AnimationEvent)) arg = e;
					else if (t == typeof(int)) arg = e.intParameter;
					else if (t == typeof(float)) arg = e.floatParameter;
					else if (t == typeof(string)) arg = e.stringParameter;
					else if (t.IsEnum) arg = Enum.ToObject(t, e.intParameter);
					else arg = e.objectReferenceParameter;
				}
				Engine.Call(c, m, ps.Length == 1 ? new object[] { arg } : null);
			}
			if (!found)
				Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + s.name + "' has no receiver! Are you missing a component?");
		}

		internal override void EngineAwake() { if (playAutomatically && clip != null && isEnabled) Play(); }

		internal override void AfterClone()
		{
			List<AnimationState> copy = new List<AnimationState>();
			foreach (AnimationState s in states)
				copy.Add(new AnimationState { name = s.name, clip = s.clip, speed = s.speed, wrapMode = s.wrapMode, weight = s.weight, layer = s.layer });
			states = copy;
			queue = new List<AnimationState>();
		}

		// called once a frame by the engine after Update
		internal static void TickAll()
		{
			all.RemoveAll(a => a.destroyed);
			foreach (Animation a in all.ToArray())
			{
				if (a.isAsset || a.go == null || !a.isEnabled || !a.go.activeInHierarchy) continue;
				a.Tick(Time.deltaTime);
			}
		}

		internal static void Reset() { all.Clear(); }
	}
}
