// Stands in for Unity Ads (UnityEngine.Advertisements): each call logs one line; an ad is always
// ready, and a shown ad reports Finished to its callback on a later frame.
using System;
using UnityEngine.Hosting;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady() { return IsReady(null); }

		public static bool IsReady(string zoneId)
		{
			Debug.Log($"[Advertisement] IsReady({zoneId})");
			return true;
		}

		public static void Show() { Show(null, null); }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log($"[Advertisement] Show({zoneId})");
			if (options != null && options.resultCallback != null)
				Engine.RunNextFrame(() => options.resultCallback(ShowResult.Finished));
		}

		public static class Banner
		{
			public static void Show() { Debug.Log("[Advertisement] Banner.Show()"); }
			public static void Hide() { Debug.Log("[Advertisement] Banner.Hide()"); }
		}
	}
}
