// Stand-in for UnityEngine.Input: keys that the host pressed (EngineHost.PressKey) are down, held and
// released over the next frame; there is no mouse or touch, so pointer queries answer "nothing".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_ThisFrame = new HashSet<KeyCode>();

		internal static void Press(KeyCode key) => s_Pending.Add(key);
		internal static void BeginFrame()
		{
			s_ThisFrame.Clear();
			s_ThisFrame.UnionWith(s_Pending);
			s_Pending.Clear();
		}
		internal static void EndFrame() => s_ThisFrame.Clear();
		internal static void Reset() { s_Pending.Clear(); s_ThisFrame.Clear(); }

		static KeyCode Parse(string name)
		{
			if (string.IsNullOrEmpty(name)) return KeyCode.None;
			switch (name.ToLowerInvariant())
			{
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
				case "return": case "enter": return KeyCode.Return;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "backspace": return KeyCode.Backspace;
				case "tab": return KeyCode.Tab;
			}
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			return Enum.TryParse<KeyCode>(name, true, out var k) ? k : KeyCode.None;
		}

		public static bool GetKey(KeyCode key) => s_ThisFrame.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_ThisFrame.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_ThisFrame.Contains(key);
		public static bool GetKey(string name) => GetKey(Parse(name));
		public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
		public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
		public static bool anyKey => s_ThisFrame.Count > 0;
		public static bool anyKeyDown => s_ThisFrame.Count > 0;

		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static Vector3 mousePosition => Vector3.zero;
		public static Vector2 mouseScrollDelta => Vector2.zero;
		public static bool mousePresent => false;

		public static float GetAxis(string axisName) => 0f;
		public static float GetAxisRaw(string axisName) => 0f;
		public static bool GetButton(string buttonName) => false;
		public static bool GetButtonDown(string buttonName) => false;
		public static bool GetButtonUp(string buttonName) => false;

		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];
		public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported => true;
		public static Vector3 acceleration => Vector3.zero;
		public static string inputString => "";
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
