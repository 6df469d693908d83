using UnityEngine;
using UnityEngine.Advertisements;

// Video, interstitial and banner ads through Unity Ads.
public class AdManager : MonoBehaviour
{
	public static AdManager Instance = null;

	// Cleared when a rewarded video is started; the game-over layout then stops offering it.
	public bool CanPlay = true;

	private const string m_VideoZone = "rewardedVideo";

	private const string m_InterstitialZone = "video";

	void Awake ()
	{
		if(Instance != null)
		{
			Debug.LogError("More than one AdManager found in the scene");
			return;
		}

		Instance = this;
	}

	public bool IsVideoReady()
	{
		return Advertisement.IsReady(m_VideoZone);
	}

	public void ShowAdVideo(ShowOptions options)
	{
		Advertisement.Show(m_VideoZone, options);
	}

	public void ShowInterstitial()
	{
		if(Advertisement.IsReady(m_InterstitialZone))
			Advertisement.Show(m_InterstitialZone, new ShowOptions());
	}

	public void ShowBanner()
	{
		Advertisement.Banner.Show();
	}

	public void HideBanner()
	{
		Advertisement.Banner.Hide();
	}
}
