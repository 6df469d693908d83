/*
 * Presents a just-taken photo as a popup with a flash animation and share buttons. Show resets the
 * layer, wires its buttons once through Init, and starts BlinkAndPhotoAppear. That coroutine
 * flashes, zooms and tilts the photo in, builds its sprite from PhotoManager.LastTexture, reveals
 * the first two buttons and then saves a screenshot to the share photo path. Each share button
 * posts that saved photo and pays 100 coins only while HasShared is false, so the reward comes
 * once across all three.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LayerPhoto : MonoBehaviour
{
    public GameObject Container;
    bool                m_HasInited;
    public Image        ImgShot;
    public GameObject[] Btns;
    public GameObject   ImgBlink;
    public GameObject FirstShareAddCoinTips;
    public bool IsShowing;
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Show calls this after the layer is active, because GameObject.Find returns only active
    /// objects; m_HasInited keeps listeners from being added twice.
    /// </summary>
    void Init()
    {
        m_HasInited = true;
        Hashtable btns = new Hashtable();

        btns.Add("BtnClose", "Button");
        btns.Add("BtnWX0", "Button");
        btns.Add("BtnWX1", "Button");
        btns.Add("BtnCommonShare", "Button");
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

    void OnClick(GameObject sender)
    {
        AudioManager.Instance.PlayBtnEffect();
        if (sender.name == "BtnCommonShare")
        {
            // Random.Range with ints excludes the upper bound, so the key ends in 00 through 04.
            string shareStr = HESingleton<Localizatron>.Instance.Translate("kShareGameOn0" + Random.Range(0,5));
            HEPlatform.Share(shareStr, PhotoManager.Instance.GetPhotoPath(DialogueBubble.DialogType.Share.ToString()), ConfigManager.Instance.AppIOSDownLoadUrl);
            if (!LocalDatalManager.Instance.HasShared)
            {
               LocalDatalManager.Instance.HasShared = true;
                LocalDatalManager.Instance.AddCoin(100);
                UIManager.Instance.LayerCoin.UpdateCoin();
            }
        }
        else if( sender.name == "BtnClose")
        {
            // In any status other than GameOn or GameOver, the close button leaves the layer open.
            if (GameManager.Instance.GameStatus == GameManager.GameStatusType.GameOn)
            {
                Hide();
            }
            else if ( GameManager.Instance.GameStatus == GameManager.GameStatusType.GameOver)
            {
                UIManager.Instance.PanelGameOn.SetActive(false);
                UIManager.Instance.PanelGameOver.GetComponent<PanelGameOver>().Show();
                Hide();
            }
           
        }
        else if( sender.name == "BtnWX0")
        {
            HEShareKit.WXShareImage(PhotoManager.Instance.GetPhotoPath(DialogueBubble.DialogType.Share.ToString()), 0);
            if(!LocalDatalManager.Instance.HasShared)
            {
                LocalDatalManager.Instance.HasShared = true;
                LocalDatalManager.Instance.AddCoin(100);
                UIManager.Instance.LayerCoin.UpdateCoin();
            }
        }
        else if (sender.name == "BtnWX1")
        {
            HEShareKit.WXShareImage(PhotoManager.Instance.GetPhotoPath(DialogueBubble.DialogType.Share.ToString()), 1);
            if (!LocalDatalManager.Instance.HasShared)
            {
                LocalDatalManager.Instance.HasShared = true;
                LocalDatalManager.Instance.AddCoin(100);
                UIManager.Instance.LayerCoin.UpdateCoin();
            }
        }
        else
        {
            Debug.Log("undefine name:" + sender.name);
        }
    }
    
    public void Show()
    {
        gameObject.SetActive(true);
        if (!m_HasInited)
        {
            Init();
        }

        IsShowing = true;
        foreach (var tmp in Btns)
        {
            tmp.SetActive(false);
        }
        FirstShareAddCoinTips.SetActive(false);
        // Zero scale keeps the photo invisible until the coroutine zooms it in. The rotation is
        // reset because RotateBy turns relative to the current angle, so each Show would otherwise
        // add to the tilt.
        Container.transform.localScale = Vector3.zero;
        Quaternion q = Quaternion.identity;
        q.eulerAngles = new Vector3(0,0,0);
        Container.transform.rotation = q;
        StartCoroutine("BlinkAndPhotoAppear");
       
    }
    void CaptureScreenshot()
    {
        Application.CaptureScreenshot(PhotoManager.Instance.GetSavePhotoPath(DialogueBubble.DialogType.Share.ToString()));
    }
    void CreatePhotoImg()
    {
        int width = Camera.main.pixelWidth;
        int height = Camera.main.pixelHeight;
        Texture2D curTexture = PhotoManager.Instance.LastTexture;
        // The crop is a square as wide as the texture, raised from the bottom by half the camera
        // height minus half its width minus 30. For a 720x1280 view and a 720-wide texture that is
        // Rect(0, 250, 720, 720).
        Sprite sprite = Sprite.Create(curTexture,
                                new Rect(0, height / 2 - width / 2 - 30, curTexture.width, curTexture.width), 
                                new Vector2(0.5f, 0.5f));
        ImgShot.sprite = sprite;
    }
    IEnumerator BlinkAndPhotoAppear()
    {
        AudioManager.Instance.PlayCameraEffect();
        // Both images start transparent; the flash fades in over 0.2 s and out over 0.15 s before
        // the dimmed background returns.
        GetComponent<Image>().CrossFadeAlpha(0, 0, true);
        ImgBlink.SetActive(true);
        ImgBlink.GetComponent<Image>().CrossFadeAlpha(0, 0, true);
        yield return null;
        ImgBlink.GetComponent<Image>().CrossFadeAlpha(1, 0.2f, true);
        yield return new WaitForSeconds(0.2f);
        ImgBlink.GetComponent<Image>().CrossFadeAlpha(0, 0.15f, true);
        yield return new WaitForSeconds(0.2f);
        ImgBlink.SetActive(false);
        GetComponent<Image>().CrossFadeAlpha(0.5019608f, 0.15f, true);
        Container.transform.localScale = new Vector3(3,3,3);
        float animTime = 0.45f;
       

        // ignoretimescale makes the zoom from 3 to 1 and the tilt run over 0.45 s of real time,
        // whatever Time.timeScale is.
        iTween.ScaleTo(Container, iTween.Hash("scale", new Vector3(1,1,1), "time", animTime, "ignoretimescale", true));
        iTween.RotateBy(Container, iTween.Hash("z", -0.98055553f, "time", animTime, "ignoretimescale", true));
        CreatePhotoImg();
        yield return new WaitForSeconds(animTime);
        // Btns needs at least four entries; only the first two are shown here.
        Btns[0].SetActive(true);
        Btns[1].SetActive(true);
        Btns[2].SetActive(false);
		Btns[3].SetActive(false);
		
		
		// The screenshot is taken with the two buttons visible. The first-share tip is switched on
		// 0.55 s later, so it does not appear in the saved image.
		CaptureScreenshot();
        yield return new WaitForSeconds(0.55f);
        FirstShareAddCoinTips.SetActive(!LocalDatalManager.Instance.HasShared);
    }
    public void Hide()
    {
        IsShowing = false;
        gameObject.SetActive(false);
    }
}
