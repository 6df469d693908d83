/*
 * Settings panel with sound, achievements, a link and an inactive restore button. Start wires the
 * five buttons by name, sets the sound icon from EnableMusic and lays out the three visible
 * buttons in a row. Show sets the weather background and IsShowing, which gates the Escape key.
 * Closing by button or by Escape hides the panel and, at the home status, brings back the home
 * panel and player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LayerSetting : MonoBehaviour
{
    public List<Sprite>     BtnSounds;
    public Image            BtnSound;
	
	public Transform		Btns;
	
	public Image BgImg;
	public GameObject BtnIAPRestore;
    public GameObject BtnLink;
    public GameObject BtnAchievement;
    bool                    m_HasInited;
    public bool                   IsShowing;
    // Use this for initialization
    void Start ()
    {
        Hashtable btns = new Hashtable();

        btns.Add("BtnCloseSetting", "Button");
        btns.Add("BtnSound", "Button");
        btns.Add("BtnAchievement", "Button");
        btns.Add("BtnLink", "Button");
        btns.Add("BtnRestoreInSetting", "Button");
        foreach (DictionaryEntry entry in btns)
        {
            string btnName = entry.Key as string;
            string btnType = entry.Value as string;
            // GameObject.Find returns only active objects, so this lookup runs before
            // BtnIAPRestore is deactivated below.
            GameObject btnObj = GameObject.Find(btnName);
            if (btnType == "Button")
            {
                Button btn = btnObj.GetComponent<Button>();
                btn.onClick.AddListener(() => { OnClick(btnObj); });
            }

        }
        // BtnSounds needs at least two sprites: index 0 when music is on, 1 when it is off.
        BtnSound.sprite = BtnSounds[LocalDatalManager.Instance.EnableMusic ? 0 : 1];
        // World positions: the link sits in the middle, sound 1.2 to the left and achievements 1.2
        // to the right.
        BtnLink.transform.position = new Vector2(0, 0);
        BtnSound.gameObject.transform.position = new Vector2(-1.2f, 0);
        BtnAchievement.transform.position = new Vector2(1.2f, 0);
        BtnIAPRestore.SetActive(false);
    }
    
    void Init()
    {
        m_HasInited = true;
       
    }

    void Update()
    {
        if (IsShowing)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Hide runs first and the home panel is shown after it, the same order as the
                // close button uses.
                Hide();
                if (GameManager.Instance.GameStatus == GameManager.GameStatusType.GameHome)
                {
                    UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().Show();
                    RoleManager.Instance.Player.SetActive(true);
                }
            }
        }
    }

    void OnClick(GameObject sender)
    {
        AudioManager.Instance.PlayBtnEffect();
        if (sender.name == "BtnCloseSetting")
        {
            Hide();
            if (GameManager.Instance.GameStatus == GameManager.GameStatusType.GameHome)
            {
                UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().Show();
                RoleManager.Instance.Player.SetActive(true);
            }
        }
        else if (sender.name == "BtnSound")
        {
            // Flipping the stored setting and reading it back keeps the icon in step with what
            // LocalDatalManager holds.
            LocalDatalManager.Instance.EnableMusic = !LocalDatalManager.Instance.EnableMusic;
            BtnSound.sprite = BtnSounds[LocalDatalManager.Instance.EnableMusic ? 0 : 1];
        }else if( sender.name == "BtnAchievement")
        {
            HEGameKit.ShowAchievements();
        }
        else if( sender.name == "BtnLink")
        {
            Application.OpenURL(ConfigManager.Instance.AppMiniDownLoadUrl);
            HEGspKit.DC101("set", "hit_beltedormini", string.Empty);
        }
        else if (sender.name == "BtnRestoreInSetting")
        {

        }
        else
        {
            Debug.Log("undefine name:" + sender.name);
        }
    }
    public void Show()
    {
        gameObject.SetActive(true);
        BgImg.overrideSprite = WeatherResManager.Instance.ResList[GameManager.Instance.WeatherIndex].Sky;
        if (!m_HasInited)
        {
            Init();
        }
        IsShowing = true;
    }

    public void Hide()
    {
        // Besides deactivating the panel, Hide hides the coin layer's add button and clears
        // IsShowing.
        UIManager.Instance.LayerCoin.BtnAddCoin.SetActive(false);
        gameObject.SetActive(false);
        IsShowing = false;
    }
}
