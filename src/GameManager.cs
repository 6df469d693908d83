/*
 * Keeps shared game state in one scene object reachable through Instance: the status other scripts
 * check, the weather index and the game counters. It also hands out daily gifts. Start sets the
 * status to GameHome, hooks the payment callback, picks a weather and starts analytics. ResetData
 * clears score, dialogue and photo state for a new run.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance = null;

	public bool NeedLoadHomeUI = true;

	public GameStatusType GameStatus;

	public enum GameStatusType
	{
		GameHome,
		GameOn,
		GameOver
	}

	public int WeatherIndex = 0;

	public enum WeatherType
	{
		Day,
		Night,
		Dawn,
		Sunset
	}

	public WeatherType CurWeatherType;

	void Awake ()
	{
		if (Instance != null) {
			Debug.LogError ("More than one DMMusicManager found in the scene");
			return;
		}

		Instance = this;
	}

	void Start ()
	{
		GameStatus = GameStatusType.GameHome;
		HEGspKit.PaymentComplete = new HEGameLibEventHandle (PaymentCallback.PayCallback);

		RefreshWeather ();

		Debug.Log ("GameManager Start Begin");
		Umeng.Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY", "GooglePlay");

		Debug.Log ("GameManager Start End");
	}

	public void ResetData (bool needLoadHomeUI)
	{
		ScoreManager.Instance.Reset ();
		NeedLoadHomeUI = needLoadHomeUI;
		DialogueBubble.Instance.Clear ();

		PhotoManager.Instance.ResetData ();
	}

	public bool OverBest = false;

	public int GameCount = 0;

	public void RefreshWeather ()
	{
		// The integer Random.Range excludes its maximum, so the index runs from 0 to
		// ResList.Length - 1.
		WeatherIndex = UnityEngine.Random.Range (0, WeatherResManager.Instance.ResList.Length);
	}

	public void NextWeather ()
	{
		// Wraps around: with four entries, index 3 steps back to 0.
		WeatherIndex++; 
		if (WeatherIndex >= WeatherResManager.Instance.ResList.Length) {
			WeatherIndex = 0;
		}
	}

	[HideInInspector] public bool IsNewRoleInGacha = false;

	public int AcceptGift ()
	{
		int coinCount = 0;
		long lastGiftTime = LocalDatalManager.Instance.LastGiftTime;
		// The gift day rolls over 10800 s (3 h) after the day start that DateTimeUtils reports;
		// before that hour, the day that counts began at yesterday's rollover.
		long todayRefreshGiftTime = DateTimeUtils.TodayStartTime () + 10800;
		if (DateTimeUtils.GetTimeStamp (true) < todayRefreshGiftTime) {
			todayRefreshGiftTime -= 86400;
		}

		// The first claim of a gift day resets the count and draws from the first-gift range. Each
		// further claim that day increments the count and uses the regular range. Because
		// LastGiftTime is saved below, a second call on the same gift day takes the else branch.
		if (lastGiftTime < todayRefreshGiftTime) {
			LocalDatalManager.Instance.TodayGiftTimes = 0;
			coinCount = UnityEngine.Random.Range (ConfigManager.Instance.GiftFirstMin, ConfigManager.Instance.GiftFirstMax + 1);
		} else {
			LocalDatalManager.Instance.TodayGiftTimes++;
			coinCount = UnityEngine.Random.Range (ConfigManager.Instance.GiftMin, ConfigManager.Instance.GiftMax + 1);
		}

		LocalDatalManager.Instance.LastGiftTime = DateTimeUtils.GetTimeStamp (true);
		LocalDatalManager.Instance.AddCoin (coinCount);
		return coinCount;
	}

}
