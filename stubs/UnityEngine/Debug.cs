// Stand-in of the Unity engine API (Debug) for running the game without Unity: the log goes to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : Convert.ToString(message, System.Globalization.CultureInfo.InvariantCulture);
			lock (typeof(Debug)) { Console.Out.WriteLine(kind == null ? text : kind + text); Console.Out.Flush(); }
		}

		public static void Log(object message) { Write(null, message); }
		public static void LogWarning(object message) { Write("[warning] ", message); }
		public static void LogError(object message) { Write("[error] ", message); }
		public static void LogException(Exception exception) { Write("[exception] ", exception); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
