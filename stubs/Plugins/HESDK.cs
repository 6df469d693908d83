// Stands in for the maker's platform SDK (singleton base, billing, sharing, game services,
// score reporting): each call logs one line; billing always answers unpaid.
using System;
using UnityEngine;
using UnityEngine.Hosting;

public class HESingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_Instance;

	public static T Instance {
		get {
			if (s_Instance == null)
				s_Instance = FindObjectOfType<T>();
			if (s_Instance == null)
				s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return s_Instance;
		}
	}
}

public class HEGameLibEventArgs : EventArgs
{
	public string Message { get; private set; }

	public HEGameLibEventArgs(string message) { Message = message; }
}

public delegate void HEGameLibEventHandle(object sender, HEGameLibEventArgs e);

public static class HEGspKit
{
	public static HEGameLibEventHandle PaymentComplete;

	public static void DC101(string category, string action, string data) { Debug.Log($"[HEGspKit] DC101({category}, {action}, {data})"); }
	public static void ShowPayment(string ids) { Debug.Log($"[HEGspKit] ShowPayment({ids})"); }

	public static void RequestPayment(string id)
	{
		Debug.Log($"[HEGspKit] RequestPayment({id})");
		Engine.RunNextFrame(() => {
			if (PaymentComplete != null)
				PaymentComplete(null, new HEGameLibEventArgs(id + ",Error"));
		});
	}
}

public static class HEPlatform
{
	public static void Share(string text, string imagePath, string url) { Debug.Log($"[HEPlatform] Share({text}, {imagePath}, {url})"); }
	public static void ShareWithScreenshot(string text, string url) { Debug.Log($"[HEPlatform] ShareWithScreenshot({text}, {url})"); }
	public static void OpenAppWithIdentifier(string id, bool inApp) { Debug.Log($"[HEPlatform] OpenAppWithIdentifier({id}, {inApp})"); }
	public static void RegistNotificationSettings() { Debug.Log("[HEPlatform] RegistNotificationSettings()"); }
}

public static class HEGameKit
{
	public static void ShowAchievements() { Debug.Log("[HEGameKit] ShowAchievements()"); }
	public static void ShowLeaderboard() { Debug.Log("[HEGameKit] ShowLeaderboard()"); }
}

public static class HEShareKit
{
	public static void WXShareImage(string path, int scene) { Debug.Log($"[HEShareKit] WXShareImage({path}, {scene})"); }
}

public static class PriteRen
{
	public static void ReportScore(int score, string board) { Debug.Log($"[PriteRen] ReportScore({score}, {board})"); }
}
