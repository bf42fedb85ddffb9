// Stand-in for part of the Unity engine: the host side, through which a console program or a test drives the engine.
//
// How a host drives it:
//   EngineHost.Reset();                                   // empty world: no objects, scenes, resources, input, time, prefs
//   EngineHost.RegisterScene(0, "MainMenu", () => { new GameObject("Dungeon").AddComponent<X>(); ... });
//   EngineHost.RegisterResource("PathTiles", () => new GameObject("PathTiles"));   // built lazily as an asset
//   GameObject prefab = EngineHost.Asset(() => { var g = new GameObject("Tile"); g.AddComponent<Y>(); return g; });
//       // objects made inside Asset/RegisterResource are prefabs: not in the scene, no Awake/Start; Instantiate clones them in
//   EngineHost.LoadScene(0);                              // builds scene 0 now, then Awake/OnEnable on all of it in creation order
//   EngineHost.Run(20);  or  EngineHost.Frame();          // frames: Start, Update, invokes, coroutines, LateUpdate, OnGUI, destroys, scene loads
//   Input.SetButton("Fire1", true); Input.SetKey(KeyCode.A, true); Input.SetAxis("Vertical", 1f);
//   Input.mousePosition = ...; Input.SetJoystickNames(new[] { "pad" }); Input.SetTouches(new Touch[0]); Input.deviceOrientation = ...;
//   Input.SetKey(KeyCode.Mouse0, true) holds mouse button 0. GetButtonDown/GetKeyDown are true only on the first frame held.
//   Application.persistentDataPath = tempFolder;  Application.platform = RuntimePlatform.Android;   // host overrides
//       // setting persistentDataPath makes PlayerPrefs reload from that folder; values not yet Save()d are dropped
//   EngineHost.Log holds every logged line ("Log: ...", "Warning: ...", "Error: ...", "Exception: ..."); EngineHost.Echo also receives it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static List<string> Log = new List<string>();
		public static Action<string> Echo;
		public static int ErrorCount;

		public static void Reset()
		{
			Engine.pendingDestroy.Clear();
			foreach (GameObject go in Engine.sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null) Engine.DestroyNow(go);
			Resources.Reset();
			Animation.Reset();
			Engine.sceneObjects.Clear();
			Engine.behaviours.Clear();
			Engine.coroutines.Clear();
			Engine.invokes.Clear();
			Engine.pendingDestroy.Clear();
			Engine.deferred.Clear();
			Engine.assetDepth = 0;
			Engine.buildDepth = 0;
			SceneLoader.Reset();
			Input.Reset();
			Time.Reset();
			Application.Reset();
			PlayerPrefs.Unload();
			Screen.Reset();
			QualitySettings.Reset();
			Log.Clear();
			ErrorCount = 0;
		}

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			SceneLoader.scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		public static void RegisterResource(string path, Func<Object> make)
		{
			Resources.makers[path] = make;
			Resources.cache.Remove(path);
		}

		public static T Asset<T>(Func<T> make) where T : Object
		{
			Engine.assetDepth++;
			try { return make(); }
			finally { Engine.assetDepth--; }
		}

		public static void LoadScene(int buildIndex) { SceneLoader.LoadNow(buildIndex, false); }

		public static void Frame() { Engine.Frame(); }

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Engine.Frame(); }

		internal static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string line = (type == LogType.Log ? "Log" : type.ToString()) + ": " + text;
			if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) ErrorCount++;
			Log.Add(line);
			if (Echo != null) Echo(line);
		}
	}
}
