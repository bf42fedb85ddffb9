// Stand-in for part of the Unity engine: immediate-mode GUI and Gizmos (nothing is drawn; this frame's labels and texture rects are kept).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		// what this frame's OnGUI calls drew, emptied before they run
		public static readonly List<string> Labels = new List<string>();
		public static readonly List<Rect> Textures = new List<Rect>();
		public static void Label(Rect position, string text) { Labels.Add(text); }
		public static void DrawTexture(Rect position, Texture image) { Textures.Add(position); }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
