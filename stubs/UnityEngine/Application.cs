// Stand-in for part of the Unity engine: Application (scenes the host registered, platform of this machine unless the host sets one).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15,
		LinuxEditor = 16, WebGLPlayer = 17, MetroPlayerX86 = 18, WSAPlayerX86 = 18, MetroPlayerX64 = 19, WSAPlayerX64 = 19,
		MetroPlayerARM = 20, WSAPlayerARM = 20, WP8Player = 21, BB10Player = 22, BlackBerryPlayer = 22, TizenPlayer = 23,
		PSP2 = 24, PS4 = 25, PSM = 26, XboxOne = 27, SamsungTVPlayer = 28, WiiU = 30, tvOS = 31
	}

	public static class Application
	{
		static RuntimePlatform? platformOverride;
		static string dataFolder;

		public static RuntimePlatform platform
		{
			get
			{
				if (platformOverride.HasValue) return platformOverride.Value;
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
			set { platformOverride = value; }
		}

		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null) dataFolder = Path.Combine(Path.GetTempPath(), "unity-standin-data");
				Directory.CreateDirectory(dataFolder);
				return dataFolder;
			}
			set { dataFolder = value; PlayerPrefs.Unload(); }
		}

		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// This stub gives a fixed string, while Unity returns the version set in the player
		/// settings.
		/// </summary>
		public static string version { get { return "1.0"; } }

		public static int loadedLevel { get { return SceneLoader.loadedLevel; } }
		public static string loadedLevelName { get { return SceneLoader.loadedLevelName; } }
		public static int levelCount { get { int n = 0; foreach (int i in SceneLoader.scenes.Keys) n = Math.Max(n, i + 1); return n; } }

		public static void LoadLevel(int index) { SceneLoader.Request(index, false); }
		public static void LoadLevel(string name) { SceneLoader.Request(SceneLoader.IndexOf(name), false); }
		public static AsyncOperation LoadLevelAsync(int index) { return SceneLoader.Request(index, false); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return SceneLoader.Request(SceneLoader.IndexOf(levelName), false); }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return SceneLoader.scenes.ContainsKey(levelIndex); }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return SceneLoader.IndexOf(levelName) >= 0; }

		/// <summary>
		/// Unity opens the URL with the system's handler, but this stub only logs it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// Unity closes the player here, but this stub only writes a log line and keeps running.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }

		internal static void Reset()
		{
			platformOverride = null;
			dataFolder = null;
			targetFrameRate = -1;
		}
	}
}
