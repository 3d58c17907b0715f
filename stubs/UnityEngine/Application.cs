// Stand-in for UnityEngine.Application: reports an Android player; Quit asks the host to stop
// (EngineHost.QuitRequested); log callbacks receive what Debug writes.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback s_LegacyCallback;
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isMobilePlatform => true;
		public static bool isFocused => true;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version => "1.0";
		public static string unityVersion => "5.6.0f3";
		public static string identifier => "com.example.app";
		public static string bundleIdentifier => identifier;
		public static string productName => "Game";
		public static string companyName => "Company";
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		/// <summary>
		/// Both folders sit under the system temp folder and are created on every read, whereas
		/// Unity gives per-application folders.
		/// </summary>
		public static string persistentDataPath => Dir(Path.Combine(Path.GetTempPath(), "game-persistent"));
		public static string temporaryCachePath => Dir(Path.Combine(Path.GetTempPath(), "game-cache"));
		public static string absoluteURL => "";
		public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
		public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;

		static string Dir(string p) { Directory.CreateDirectory(p); return p; }

		/// <summary>
		/// Only raises a flag for EngineHost, whereas Unity shuts the player down.
		/// </summary>
		public static void Quit() => EngineHost.QuitRequested = true;
		public static void Quit(int exitCode) => Quit();
		/// <summary>
		/// Only logs the link, whereas Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
		public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
		public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);

		public static void RegisterLogCallback(LogCallback handler) => s_LegacyCallback = handler;
		/// <summary>
		/// Fills the same slot as RegisterLogCallback, which hears only main-thread logs, whereas
		/// Unity's threaded registration hears every thread.
		/// </summary>
		public static void RegisterLogCallbackThreaded(LogCallback handler) => s_LegacyCallback = handler;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			// the main-thread callbacks hear only what the main thread logs
			if (Runtime.OnMainThread)
			{
				s_LegacyCallback?.Invoke(condition, stackTrace, type);
				logMessageReceived?.Invoke(condition, stackTrace, type);
			}
			logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WP8Player = 18, WSAPlayerX86 = 19
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown, Hungarian = 18
	}
}
