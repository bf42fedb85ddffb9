// Stand-in for part of the Unity engine: Time (a fixed step of 0.05 s per frame, scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 0.05f;
		internal static float now, unscaledNow, lastDelta, levelLoadTime;
		internal static int frames;

		public static float timeScale = 1f;

		public static float deltaTime { get { return lastDelta; } }
		public static float time { get { return now; } }
		public static float unscaledTime { get { return unscaledNow; } }
		public static float realtimeSinceStartup { get { return unscaledNow; } }
		public static int frameCount { get { return frames; } }

		internal static void Reset()
		{
			now = unscaledNow = lastDelta = levelLoadTime = 0f;
			frames = 0;
			timeScale = 1f;
		}
		internal static void Advance()
		{
			frames++;
			lastDelta = Step * timeScale;
			now += lastDelta;
			unscaledNow += Step;
		}
	}
}
