// Stand-in for part of the Unity engine: Debug (log lines go to EngineHost.Log; a release build unless the host sets isDebugBuild).
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public static bool isDebugBuild;
		public static void Log(object message) { EngineHost.Write(LogType.Log, message); }
		public static void Log(object message, Object context) { EngineHost.Write(LogType.Log, message); }
		public static void LogWarning(object message) { EngineHost.Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { EngineHost.Write(LogType.Warning, message); }
		public static void LogError(object message) { EngineHost.Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { EngineHost.Write(LogType.Error, message); }
		public static void LogException(Exception exception) { EngineHost.Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { EngineHost.Write(LogType.Exception, exception); }
	}
}
