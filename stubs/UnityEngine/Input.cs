// Stand-in for part of the Unity engine: Input. Idle unless the host sets buttons, keys, axes, mouse, touches or joysticks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// what the host holds now, and what each frame saw (now / the frame before)
		static HashSet<string> heldButtons = new HashSet<string>(), frameButtons = new HashSet<string>(), lastButtons = new HashSet<string>();
		static HashSet<KeyCode> heldKeys = new HashSet<KeyCode>(), frameKeys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }

		// ----- host side -----
		public static void SetButton(string name, bool held) { if (held) heldButtons.Add(name); else heldButtons.Remove(name); }
		public static void SetKey(KeyCode key, bool held) { if (held) heldKeys.Add(key); else heldKeys.Remove(key); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetJoystickNames(string[] names) { joysticks = names ?? new string[0]; }
		public static void SetTouches(Touch[] touches) { touchList = touches ?? new Touch[0]; }

		internal static void Reset()
		{
			heldButtons.Clear(); frameButtons.Clear(); lastButtons.Clear();
			heldKeys.Clear(); frameKeys.Clear(); lastKeys.Clear();
			axes.Clear();
			joysticks = new string[0];
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
			deviceOrientation = DeviceOrientation.Unknown;
		}

		internal static void BeginFrame()
		{
			lastButtons = frameButtons; frameButtons = new HashSet<string>(heldButtons);
			lastKeys = frameKeys; frameKeys = new HashSet<KeyCode>(heldKeys);
		}

		// ----- game side -----
		public static bool GetButton(string buttonName) { return frameButtons.Contains(buttonName); }
		/// <summary>
		/// An unknown button name gives false in GetButton and GetButtonDown here, unlike Unity,
		/// which throws an ArgumentException for a button not set up.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return frameButtons.Contains(buttonName) && !lastButtons.Contains(buttonName); }
		/// <summary>
		/// An axis never set gives 0 here, unlike Unity, which throws an ArgumentException for an
		/// axis not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		public static bool GetKey(KeyCode key) { return frameKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key) && !lastKeys.Contains(key); }
		/// <summary>
		/// An unrecognized key name gives false here, unlike Unity, which throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetKey(string name) { KeyCode k; return KeyFromName(name, out k) && GetKey(k); }
		public static bool GetKeyDown(string name) { KeyCode k; return KeyFromName(name, out k) && GetKeyDown(k); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

		static bool KeyFromName(string name, out KeyCode key)
		{
			key = KeyCode.None;
			if (string.IsNullOrEmpty(name)) return false;
			name = name.ToLowerInvariant();
			if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') { key = KeyCode.Alpha0 + (name[0] - '0'); return true; }
			if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') { key = KeyCode.A + (name[0] - 'a'); return true; }
			switch (name)
			{
				case "space": key = KeyCode.Space; return true;
				case "return": key = KeyCode.Return; return true;
				case "escape": key = KeyCode.Escape; return true;
				case "up": key = KeyCode.UpArrow; return true;
				case "down": key = KeyCode.DownArrow; return true;
				case "left": key = KeyCode.LeftArrow; return true;
				case "right": key = KeyCode.RightArrow; return true;
			}
			return Enum.TryParse(name.Replace(" ", ""), true, out key);
		}
	}
}
