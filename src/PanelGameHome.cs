/*
 * Drives the home screen. Start wires its six buttons by name and asks HEADPromotion for a
 * promotion; when one is offered and not yet used, it replaces the share icon and opens the
 * promotion layer. OnClick starts the game or opens other layers, hiding the player and this
 * panel. Show and Hide animate the button group and logo, with StopAllAction halting pending
 * iTween moves first, and m_HasStarted blocks repeated starts until the next Show.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelGameHome : MonoBehaviour
{
	#region 在编辑器设置
	public Image BtnSound;
	public GameObject ImgLogo;
	public List<Sprite> BtnSounds;
	public GameObject PanelRole;
	public Transform Btns;
	
	public GameObject PhotoAlbum;
	public Image PhotoAlbumBack;
	public Image PhotoAlbumFront;

	public bool IsShowing;

    public GameObject ImgShare;
    public GameObject ImgPromotion;
	#endregion
	
	/// <summary>
	/// The logo's resting position, captured in Awake so Show can tween it back after Hide has
	/// moved it off screen.
	/// </summary>
	private Vector3 m_ImgLogoPos;
	private bool m_HasStarted;

    private string m_PromotionLinkUrl = null;
    private string m_PromotionBundleId = null;
    private Texture2D m_PromotionImageTexture = null;
    /// <summary>
    /// When true, the share button opens the promotion layer instead of sharing.
    /// </summary>
    private bool m_IsPromotion = false;

	void Awake()
	{
		m_ImgLogoPos = ImgLogo.transform.position;
		m_HasStarted = false;
	}
	
	void Start()
	{
		Hashtable itemsTable = new Hashtable();
        itemsTable.Add("BtnStart", "Button");
		itemsTable.Add("BtnRateInHome", "Button");
		itemsTable.Add("BtnSetting", "Button");
		itemsTable.Add("BtnRole", "Button");
		itemsTable.Add("BtnShareInHome", "Button");
		itemsTable.Add("BtnPhotoAlbum", "Button");

		foreach (DictionaryEntry item in itemsTable)
		{
			string itemName = item.Key as string;
			string itemType = item.Value as string;
			GameObject btnObj = GameObject.Find(itemName);
			if (itemType == "Button")
			{
				var btn = btnObj.GetComponent<Button>();
				btn.onClick.AddListener(() => { OnClick(btnObj); });
			}
		}
			
        ImgShare.SetActive(true);
        ImgPromotion.SetActive(false);
        this.m_IsPromotion = false;

        // The callback may run after Start returns; it acts only on "success" with a bundle id
        // that LocalDatalManager has not marked as used.
        HESingleton<HEADPromotion>.Instance.GetAppConfig(delegate(string result, string bundleId, string linkUrl, Texture2D texture)
        {
            if (result == "success") {
                Debug.Log("linkUrl is " + linkUrl);

                m_PromotionBundleId = bundleId;
                if(!LocalDatalManager.Instance.IsUsedPromotion(m_PromotionBundleId))
                {
                    this.m_PromotionLinkUrl = linkUrl;
                    this.m_PromotionImageTexture = texture;
                    ImgShare.SetActive(false);
                    ImgPromotion.SetActive(true);
                    this.m_IsPromotion = true;
                    RoleManager.Instance.Player.SetActive(false);
                    Hide(false);
                    HEGspKit.DC101("Promotion", "Show", string.Empty);
                    UIManager.Instance.LayerPromotion.Show(m_PromotionBundleId, m_PromotionImageTexture, m_PromotionLinkUrl);
                }
            }
       });
        return;
	}
	
	void Update()
	{
		// Escape on the visible home screen quits the application.
		if (IsShowing && Input.GetKeyDown(KeyCode.Escape))
		{
            Application.Quit();
		}
	}
	
	void OnClick(GameObject sender)
	{
		AudioManager.Instance.PlayBtnEffect();
		switch (sender.name)
		{
			case "BtnStart":
				// Further taps are ignored until Show resets the flag.
				if(m_HasStarted)
				{
					return;
				}
				// GameStatus switches to GameOn 0.4 s later in DelayBeginGame, while the home
				// panel animates away.
				Invoke("DelayBeginGame", 0.4f);
				m_HasStarted = true;
				UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn>().Show();
				GameController.Instance.StartGame();
				Hide(true);
				break;
			
			case "BtnSetting":
				UIManager.Instance.LayerSetting.Show();
				// The player is hidden and the panel deactivated without animation because the
				// settings layer takes over.
				RoleManager.Instance.Player.SetActive(false);
				Hide(false);
				HEGspKit.DC101("set", "hit_set", string.Empty);
				break;
			
			case "BtnRateInHome":
				HEPlatform.OpenAppWithIdentifier(ConfigManager.Instance.APPID, false);
				HEGspKit.DC101("reviews", "hit_reviews", string.Empty);
				break;
			
			case "BtnRole":
				PanelRole.GetComponent<PanelRole>().Show();
				RoleManager.Instance.Player.SetActive(false);
				Hide(false);
				break;
			
			case "BtnPhotoAlbum":
				UIManager.Instance.LayerPhotoAlbum.Show();
				break;
			
            case "BtnShareInHome":
                // After a promotion was offered, this button reopens it with the stored bundle,
                // texture and link instead of sharing.
                if (this.m_IsPromotion)
                {
                    RoleManager.Instance.Player.SetActive(false);
                    Hide(false);
                    HEGspKit.DC101("Promotion", "Show", string.Empty);
                    UIManager.Instance.LayerPromotion.Show(m_PromotionBundleId, m_PromotionImageTexture, m_PromotionLinkUrl);
                }
                else {
                    HEPlatform.ShareWithScreenshot(HESingleton<Localizatron>.Instance.Translate("kShareGameHome00", null, null), ConfigManager.Instance.AppIOSDownLoadUrl);
                    // Sends the current score as JSON, e.g. {"score":42}.
                    HEGspKit.DC101("Share", "GameHome", "{\"score\":" + ScoreManager.Instance.Score + "}");
                }
				break;
			default:
				Debug.Log ("undefine name:" + sender.name);
				break;
		}
	}


    /// <summary>
    /// Restores the plain share icon so the share button shares again.
    /// </summary>
    public void Removeromotion()
    {
        ImgShare.SetActive(true);
        ImgPromotion.SetActive(false);
        this.m_IsPromotion = false;
    }

	void DelayBeginGame()
	{
		GameManager.Instance.GameStatus = GameManager.GameStatusType.GameOn;
	}
	
	public void Show()
	{
		StopAllAction();
		gameObject.SetActive(true);
		m_HasStarted = false;

		Btns.gameObject.GetComponent<Animator>().SetBool("Appear", true);
		
		// Restarts the appear animation from its first frame even if it was already playing.
		Btns.gameObject.GetComponent<Animator>().Play("UIHomeAppear", -1, 0);
		iTween.MoveTo(ImgLogo, iTween.Hash("position", m_ImgLogoPos, "time", 0.25f));
		GameController.Instance.Block.SetActive(false);
		IsShowing = true;

		AdManager.Instance.HideBanner();
	}

	public void Hide(bool needAnim = true)
	{
		this.IsShowing = false;

		// With animation the panel stays active while the buttons and logo move away, and
		// IsShowing is already false so Escape no longer quits; without it the panel is
		// deactivated at once.
		if (needAnim)
		{
			StopAllAction();
	        // The logo first dips 20 units, then rises by twice the orthographic size times 100 (a
	        // size of 5 gives 1000 units) over 0.25 / 0.24, about 1.04 s.
	        float heightTemp = Camera.main.orthographicSize * 2 * 100;
	        float widthTemp = heightTemp * Camera.main.aspect;
			Btns.gameObject.GetComponent<Animator>().SetBool("Appear", false);
			
			iTween.MoveBy(ImgLogo, iTween.Hash("y", -20f, "time", 0.25f));
			iTween.MoveBy(ImgLogo, iTween.Hash("delay", 0.25f, "y", heightTemp, "time", 0.25f/0.24f));
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Stops iTween motion on each direct child of Btns and on the logo.
	/// </summary>
	void StopAllAction()
	{
		foreach (Transform btn in Btns)
		{
			iTween.Stop(btn.gameObject);
		}
		iTween.Stop(ImgLogo);
	}
	
	void DelayHideGo()
	{
		
	}
}
