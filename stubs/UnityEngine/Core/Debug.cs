// Stand-in for the Unity engine (UnityEngine): Debug (logs go to standard error), UnityException.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception inner) : base(message, inner) { }
	}

	public static class Debug
	{
		/// <summary>
		/// This stub always returns false, unlike Unity, where this is true in the Editor and in
		/// development builds.
		/// </summary>
		public static bool isDebugBuild => false;

		internal static void Write(LogType type, string message, string stackTrace = "")
		{
			string prefix = type == LogType.Log ? "" : type + ": ";
			Console.Error.WriteLine(prefix + message + (string.IsNullOrEmpty(stackTrace) ? "" : "\n" + stackTrace));
			Application.RaiseLog(message, stackTrace, type);
		}

		static string Str(object message) => message == null ? "Null" : message.ToString();

		public static void Log(object message) => Write(LogType.Log, Str(message));
		public static void Log(object message, Object context) => Write(LogType.Log, Str(message));
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, Str(message));
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, Str(message));
		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, Str(message));
		public static void LogError(object message, Object context) => Write(LogType.Error, Str(message));
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		public static void LogException(Exception exception, Object context) => LogException(exception);
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message)); }
		/// <summary>
		/// The Draw methods and Break do nothing in this stub; in Unity, they draw lines in the
		/// Scene view and pause the Editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}
}
