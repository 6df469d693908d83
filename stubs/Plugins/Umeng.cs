// Stands in for the Umeng analytics SDK: each call logs one line.
using UnityEngine;

namespace Umeng
{
	public static class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log($"[Umeng.Analytics] StartWithAppKeyAndChannelId({appKey}, {channelId})"); }
		public static void SetLogEnabled(bool enabled) { Debug.Log($"[Umeng.Analytics] SetLogEnabled({enabled})"); }
	}

	public static class GA
	{
		public static void StartLevel(string level) { Debug.Log($"[Umeng.GA] StartLevel({level})"); }
		public static void FinishLevel(string level) { Debug.Log($"[Umeng.GA] FinishLevel({level})"); }
	}
}
