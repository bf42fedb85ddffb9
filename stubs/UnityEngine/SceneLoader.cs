// Stand-in for part of the Unity engine: the scenes the host registered and the loading of them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 here, while Unity reports intermediate values as a
		/// load runs.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}

	internal static class SceneLoader
	{
		internal static SortedDictionary<int, KeyValuePair<string, Action>> scenes = new SortedDictionary<int, KeyValuePair<string, Action>>();
		internal static int loadedLevel;
		internal static string loadedLevelName = "";
		static int pending = -1;
		static bool pendingAdditive;
		static List<AsyncOperation> pendingOps = new List<AsyncOperation>();

		internal static void Reset()
		{
			scenes.Clear();
			loadedLevel = 0;
			loadedLevelName = "";
			pending = -1;
			pendingOps.Clear();
		}

		internal static int IndexOf(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes) if (s.Value.Key == name) return s.Key;
			return -1;
		}

		internal static AsyncOperation Request(int index, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			if (!scenes.ContainsKey(index))
			{
				Debug.LogError("Level '" + index + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				op.done = true;
				return op;
			}
			// In this stub, a later request replaces one still pending, so only the last scene
			// loads though every pending operation completes, while Unity loads each requested
			// scene.
			pending = index;
			pendingAdditive = additive;
			pendingOps.Add(op);
			return op;
		}

		internal static void RunPending()
		{
			if (pending < 0) return;
			int index = pending;
			pending = -1;
			AsyncOperation[] ops = pendingOps.ToArray();
			pendingOps.Clear();
			LoadNow(index, pendingAdditive);
			foreach (AsyncOperation op in ops) op.done = true;
		}

		internal static void LoadNow(int index, bool additive)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(index, out scene)) throw new ArgumentException("No scene registered at build index " + index);
			if (!additive)
				foreach (GameObject go in Engine.sceneObjects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) Engine.DestroyNow(go);
			Engine.sceneObjects.RemoveAll(g => g.destroyed);
			if (!additive)
			{
				loadedLevel = index;
				loadedLevelName = scene.Key;
				Time.levelLoadTime = Time.time;
			}
			Engine.buildDepth++;
			try { if (scene.Value != null) scene.Value(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { Engine.buildDepth--; }
			Engine.FlushDeferred();
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
			{
				if (mb.destroyed || !mb.isEnabled || !mb.go.activeInHierarchy) continue;
				System.Reflection.MethodInfo m = null;
				foreach (System.Reflection.MethodInfo x in mb.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
					if (x.Name == "OnLevelWasLoaded" && x.GetParameters().Length == 1) { m = x; break; }
				if (m != null) Engine.Call(mb, m, new object[] { index });
			}
		}
	}
}
