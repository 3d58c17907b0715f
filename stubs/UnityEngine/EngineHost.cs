// The engine stand-in's host-facing API (no Unity counterpart): the host program and the tests drive
// the stand-in through it: run frames, register scene builders, press keys, reset between tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static string s_ResourcesPath;

		public static float FrameTime { get; set; } = 1f / 30f;
		public static bool QuitRequested { get; internal set; }
		public static event Action OnFrame;

		public static string ResourcesPath
		{
			get => s_ResourcesPath ??= Environment.GetEnvironmentVariable("GAME_RESOURCES") is string p && p.Length > 0
				? p : Path.Combine(AppContext.BaseDirectory, "Resources");
			set => s_ResourcesPath = value;
		}

		public static void Frame() => Runtime.Frame(FrameTime, OnFrame);

		public static void RunFor(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end - 1E-05f && !QuitRequested) Frame();
		}

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
			SceneManagement.SceneManager.Register(name);
		}

		internal static bool TryGetScene(string name, out Action build) => s_Scenes.TryGetValue(name, out build);

		public static void PressKey(KeyCode key) => Input.Press(key);

		// Presses the GUI button (drawn in OnGUI) of that text over the next frame; false when none was drawn.
		public static bool PressGuiButton(string text)
		{
			GUI.s_Press = text;
			Frame();
			bool pressed = GUI.s_Press == null;
			GUI.s_Press = null;
			return pressed;
		}

		// The player switches away from the app (true) or back to it (false).
		public static void SetPaused(bool paused) => Runtime.ApplicationPause(paused);

		public static List<GameObject> RootObjects() => Runtime.Roots();

		public static void Reset()
		{
			Runtime.Reset();
			s_Scenes.Clear();
			SceneManagement.SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Forget();
			Random.Reset();
			Advertisements.Advertisement.Reset();
			QuitRequested = false;
		}
	}
}
