// Part of the stand-in for the Unity engine: Social, in place of the sign-in and achievements service.
using System;
using System.Globalization;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public static class Social
	{
		// Logs the report and answers success on a later frame.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("[Social] ReportProgress(" + achievementID + ", " + progress.ToString(CultureInfo.InvariantCulture) + ")");
			if (callback != null) Engine.RunNextFrame(() => callback(true));
		}
	}
}
