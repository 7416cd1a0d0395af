// Stand-in for the Unity engine: what the device gives (touches, keys and buttons, axes, tilt; no
// mouse) and the on-screen keyboard. The setters marked "stand-in only" are how the host and tests
// play the device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary }

	public enum KeyCode { Escape = 27, Menu = 319 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static Touch[] touchList = new Touch[0];
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly HashSet<string> held = new HashSet<string>();
		private static readonly HashSet<string> down = new HashSet<string>();
		private static readonly HashSet<string> up = new HashSet<string>();
		private static readonly HashSet<string> pressed = new HashSet<string>();

		public static Vector3 acceleration { get; private set; }

		/// <summary>Stand-in only: the touches on the screen until set again.</summary>
		public static void SetTouches(params Touch[] touches) { touchList = touches; }

		/// <summary>Stand-in only: a key (KeyCode or key name) or a named button pressed for one frame.</summary>
		public static void Press(string name) { pressed.Add(Name(name)); }

		/// <summary>A key or named button held down or let go, for Press's one frame.</summary>
		private static void Hold(string name, bool isDown)
		{
			name = Name(name);
			if (isDown && held.Add(name))
				down.Add(name);
			else if (!isDown && held.Remove(name))
				up.Add(name);
		}

		/// <summary>Stand-in only: an axis's value until set again.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }

		/// <summary>Stand-in only: the device's tilt.</summary>
		public static void SetAcceleration(Vector3 value) { acceleration = value; }

		private static string Name(string name) { return name.Replace(" ", "").ToLowerInvariant(); }

		internal static void BeginFrame()
		{
			foreach (string name in pressed)
				Hold(name, true);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			foreach (string name in pressed)
				Hold(name, false);
			pressed.Clear();
		}

		internal static void Reset()
		{
			touchList = new Touch[0];
			axes.Clear();
			held.Clear();
			down.Clear();
			up.Clear();
			pressed.Clear();
			acceleration = Vector3.zero;
			TouchScreenKeyboard.last = null;
		}

		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetMouseButton(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static bool GetKey(string name) { return held.Contains(Name(name)); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
		public static bool GetKeyDown(string name) { return down.Contains(Name(name)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		public static bool GetKeyUp(string name) { return up.Contains(Name(name)); }
		public static bool GetButton(string name) { return GetKey(name); }
		public static bool GetButtonDown(string name) { return GetKeyDown(name); }
		public static bool GetButtonUp(string name) { return GetKeyUp(name); }
		public static bool anyKey { get { return held.Count > 0; } }
	}

	public enum TouchScreenKeyboardType { Default }

	public class TouchScreenKeyboard
	{
		/// <summary>Stand-in only: the keyboard last opened; the host types its text and sets done.</summary>
		public static TouchScreenKeyboard last;
		public static bool hideInput;
		public string text;
		public bool done;
		public bool active = true;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
		{
			last = new TouchScreenKeyboard { text = text };
			return last;
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert)
		{
			return Open(text, type);
		}
	}
}
