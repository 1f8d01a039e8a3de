// Stand-in for the Unity engine: Debug, printing to the engine log (the console by default).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			// Fixed false in this stub; Unity gives true in the Editor and in development builds.
			get { return false; }
		}

		static void Write(string prefix, object message)
		{
			System.IO.TextWriter log = EngineHost.Log;
			if (log == null)
			{
				return;
			}
			lock (log)
			{
				log.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
			}
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void Log(object message, Object context)
		{
			Write("", message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write("", string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void LogError(object message, Object context)
		{
			Write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception: ", exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
