// Stand-in for part of the Unity engine: RectTransform, Canvas and CanvasGroup (uGUI layout values, nothing drawn).
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
	}
}
