// Stand-in for UnityEngine.Debug: logging to standard output (errors and warnings marked), and the
// log callbacks of Application.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Always false here; Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild => false;
		public static bool developerConsoleVisible { get; set; }

		[ThreadStatic] static bool t_InCallback;

		internal static void Write(LogType type, object message, string stackTrace = "")
		{
			string text = message is string s ? s : message?.ToString() ?? "Null";
			switch (type)
			{
				case LogType.Log: Console.Out.WriteLine(text); break;
				case LogType.Warning: Console.Out.WriteLine("Warning: " + text); break;
				case LogType.Exception: Console.Out.WriteLine("Exception: " + text + (stackTrace.Length > 0 ? "\n" + stackTrace : "")); break;
				default: Console.Out.WriteLine(type + ": " + text); break;
			}
			if (t_InCallback) return;
			t_InCallback = true;
			try { Application.RaiseLog(text, stackTrace, type); }
			catch (Exception e) { Console.Out.WriteLine("Exception in a log callback: " + e.Message); }
			finally { t_InCallback = false; }
		}

		public static void Log(object message) => Write(LogType.Log, message);
		/// <summary>
		/// The context object is ignored; Unity uses it to point at that object from the console.
		/// </summary>
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		public static void LogException(Exception exception, Object context) => LogException(exception);
		public static void LogAssertion(object message) => Write(LogType.Assert, message);

		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
		public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message); }

		/// <summary>
		/// The Draw methods draw nothing; Unity shows the lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		/// <summary>
		/// Does nothing; Unity pauses the editor.
		/// </summary>
		public static void Break() { }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
}
