// Part of the stand-in for the Unity engine: Debug writes to the engine's log.
using UnityEngine.Hosting;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) => message == null ? "Null" : message.ToString();
		public static void Log(object message) => Engine.AddLog(Text(message));
		public static void LogWarning(object message) => Engine.AddLog("Warning: " + Text(message));
		public static void LogError(object message) => Engine.AddLog("Error: " + Text(message));
	}
}
