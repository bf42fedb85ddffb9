// Stand-in for part of the Unity engine: Screen (a fixed 1920x1080 display), SystemInfo, QualitySettings, RenderSettings, Handheld.
using System;

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Screen
	{
		static int w = 1920, h = 1080;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool showCursor { get; set; } = true;

		internal static void Reset()
		{
			w = 1920; h = 1080; fullScreen = true; showCursor = true;
			orientation = ScreenOrientation.LandscapeLeft;
			SystemInfo.deviceModel = "PC";
		}
	}

	public static class SystemInfo
	{
		static string id;
		public static string deviceModel { get; set; } = "PC";	// the host may name another device
		public static string deviceName { get { return Environment.MachineName; } }
		public static string processorType { get { return "Generic CPU"; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return 8192; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsDeviceID { get { return 0; } }
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, 8); }	// the levels the game cycles through: 0-2 and 6-8
		internal static void Reset() { level = 3; }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie: " + path);
			return true;
		}
	}
}
