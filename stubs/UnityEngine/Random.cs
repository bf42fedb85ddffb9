// Stand-in for part of the Unity engine: Random (seedable).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int currentSeed;

		public static int seed { get { return currentSeed; } set { currentSeed = value; rng = new System.Random(value); } }
		public static void InitState(int s) { seed = s; }
		internal static void Reset() { rng = new System.Random(); currentSeed = 0; }

		/// <summary>
		/// This stub never yields 1, unlike Unity, where value includes 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
