/*
 * Shows the gift reveal with the coin amount it is given, then runs a timed sequence of sound,
 * gold particles and finally enabling close. Show resets m_CanClose and schedules the steps by
 * name with Invoke. AfterOpenAnim refreshes the coin layer and allows closing. Hide cancels
 * pending steps and shows the game-over panel again, which redoes its layout with the new coin
 * total.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelGift : MonoBehaviour
{
    float Interval = 0.01f;

    public GameObject BtnCloseGift;
    public Image BgImg;
    public GameObject Coin;
    public Text CoinNum;
    public ParticleSystem ParticleGold;
    bool IsPlayingCastCoin;

    int m_CastCoinNum = 0;
    int CastCoinNum = 25;
    float m_ScreenWidth = 0;
    float m_ScreenHeight = 0;

    bool m_HasInited;

    List<GameObject> m_CoinList;

    bool m_CanClose;

    public bool IsShowing;

    void Start()
    {
    }

    void Init()
    {
        m_HasInited = true;
        m_ScreenHeight = Camera.main.orthographicSize * 2 * 100;
        m_ScreenWidth = m_ScreenHeight * Camera.main.aspect;

        Hashtable hash = new Hashtable();
        hash.Add("BtnCloseGift", "Button");

        foreach (DictionaryEntry entry in hash)
        {
            string key = entry.Key as string;
            string value = entry.Value as string;

            // GameObject.Find sees only active objects, which is why Show runs Init before hiding
            // the close button.
            GameObject btnObj = GameObject.Find(key);
            if (value == "Button")
            {
                Button btn = btnObj.GetComponent<Button>();
                btn.onClick.AddListener(() =>
                {
                    OnClick(btnObj);
                });
            }
        }

        IsPlayingCastCoin = false;

    }



    void Update()
    {
        if (m_CanClose)
        {
            // Once closing is allowed, holding the left mouse button anywhere closes the panel,
            // not only pressing the close button.
            if (Input.GetMouseButton(0))
            {
                Hide();
            }
        }

        // Escape, like a press, closes only once the reveal has ended.
        if (IsShowing && m_CanClose && Input.GetKeyDown(KeyCode.Escape))
        {
            Hide();
        }
    }

    void OnClick(GameObject sender)
    {
        AudioManager.Instance.PlayBtnEffect();
        switch (sender.name)
        {
            case "BtnCloseGift":
                Hide();
                break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }

    void PlayOpenAnim()
    {
        // Invoke calls these steps by method name, so renaming a method breaks the sequence: the
        // sound plays at 2.35 s, the particles at 3.95 s, and closing is allowed at 5.5 s.
        Invoke("AfterOpenAnim", 5.5f);
        Invoke("PlayCastCoinAnim", 3.95f);
        Invoke("PlayEffect", 2.35f);
    }

    void PlayCastCoinAnim()
    {
        ParticleGold.Play();
    }

    void PlayEffect()
    {
        AudioManager.Instance.PlayGiftOutEffect();
    }

    void AfterOpenAnim()
    {
        BtnCloseGift.SetActive(true);
        // The coin layer is refreshed only here, so the new total appears after the reveal.
        UIManager.Instance.LayerCoin.UpdateCoin();
        m_CanClose = true;
    }

    public void Show(int coinNum)
    {
        CoinNum.text = coinNum + "";

        gameObject.SetActive(true);
        UIManager.Instance.LayerCoin.HideAddBtn();
        if (!m_HasInited)
        {
            Init();
        }
        IsShowing = true;

        m_CanClose = false;
        BtnCloseGift.SetActive(false);

        BgImg.overrideSprite = WeatherResManager.Instance.ResList[GameManager.Instance.WeatherIndex].Sky;
        PlayOpenAnim();
    }

    public void Hide()
    {
        IsShowing = false;

        gameObject.SetActive(false);
        HEPlatform.RegistNotificationSettings();

        m_CanClose = false;
        // The reveal's pending steps end with the panel; the next Show starts them again.
        CancelInvoke();

        gameObject.SetActive(false);
        UIManager.Instance.PanelGameOver.GetComponent<PanelGameOver>().Show();
    }
}
