/*
 * Shows a promotion image over the home screen. Show stores the bundle id and link and turns the
 * texture into the button's sprite. Clicking the image grants 100 coins, records the bundle id,
 * removes the promotion from the home panel, opens the link and hides the layer. Closing, by
 * button or by the Escape key, goes through Hide, which brings back the home panel and player when
 * the game is at home.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LayerPromotion : MonoBehaviour
{
    public Image            BtnPromotionImg;
    bool                    m_HasInited;
    string                  m_PromotionLinkUrl;
    string                  m_PromotionBundleId;
    // Use this for initialization
    void Start ()
    {
        Hashtable btns = new Hashtable();

        btns.Add("BtnClosePromotion", "Button");
        btns.Add("BtnPromotionImg", "Button");
        foreach (DictionaryEntry entry in btns)
        {
            string btnName = entry.Key as string;
            string btnType = entry.Value as string;
            GameObject btnObj = GameObject.Find(btnName);
            if (btnType == "Button")
            {
                Button btn = btnObj.GetComponent<Button>();
                btn.onClick.AddListener(()=>{ OnClick(btnObj);} );
            }

        }
    }

    void Update()
    {
        // Update runs only while the layer is active, so Escape closes it only when it is shown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Hide();
        }
    }

    void Init()
    {
        m_HasInited = true;
        

    }
    void OnClick(GameObject sender)
    {
        AudioManager.Instance.PlayBtnEffect();
        if (sender.name == "BtnClosePromotion")
        {
            Hide();
        }
		
		else if (sender.name == "BtnPromotionImg")
		{
			// Coins are added and the label refreshed before the link opens, so the balance is
			// already updated when the player returns.
			LocalDatalManager.Instance.AddCoin(100);
			UIManager.Instance.LayerCoin.UpdateCoin();
			LocalDatalManager.Instance.AddPromotionList(m_PromotionBundleId);
			UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().Removeromotion();
			Application.OpenURL(m_PromotionLinkUrl);
			HEGspKit.DC101("Promotion", "Click", string.Empty);
			Hide();
		}
        else
        {
            Debug.Log("undefine name:" + sender.name);
        }
    }
    public void Show(string bundleId , Texture2D texture , string linkUrl)
    {
        gameObject.SetActive(true);
        if (!m_HasInited)
        {
            Init();
        }
        m_PromotionBundleId = bundleId;
        m_PromotionLinkUrl = linkUrl;
        // The sprite covers the whole texture, so any image size is shown uncropped; a new sprite
        // is made on every Show.
        BtnPromotionImg.GetComponent<Image>().overrideSprite = Sprite.Create(texture,
                                new Rect(0, 0, texture.width, texture.height), 
                                new Vector2(0.5f, 0.5f));
    }
    

    public void Hide()
    {
        if (GameManager.Instance.GameStatus == GameManager.GameStatusType.GameHome)
        {
            UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().Show();
            RoleManager.Instance.Player.SetActive(true);
        }
        // Hiding also hides the coin layer's add button, whatever the game status.
        UIManager.Instance.LayerCoin.BtnAddCoin.SetActive(false);
        gameObject.SetActive(false);
    }
}
