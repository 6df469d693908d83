/*
 * Runs the game-over screen: Show activates the panel, wires its buttons on first use, maybe plays
 * an interstitial, and calls AdjustIcons to lay out and animate a fan of buttons around one center
 * button. The center slot goes to the prize machine when coins reach RollCost, else to the gift
 * when its wait has passed, else to a rewarded video when one is ready, else to a large restart
 * button. Button presses arrive through OnClick, keyed by object name. The gift flag
 * m_CanAcceptGift is shared by Update, ComputeGiftLeftTime and AcceptGift. A finished video adds
 * coins and calls Show again to redo the layout.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class PanelGameOver : MonoBehaviour
{
    //UI
    public Text LabelBest;
    public Text LabelScoreTitle;
    public Text LabelBestTitle;
    public Text LabelScore;
    public GameObject LabelNew;

    public GameObject BgScore;

    public GameObject MovieBottom;
    /// <summary>
    /// Center anchor of the fan. AdjustIcons moves the chosen center button here, then replaces
    /// this reference with that button's ButtonBg child, so the pop animation and any later layout
    /// use that object.
    /// </summary>
    public GameObject Circle;


    public Button BtnMovie;
    public Button BtnGift;
    public Button BtnGaCha;
    public Button BtnRestart;
    public Button BtnRestartBig;
    public Button BtnHome;
    public Button BtnSetting;
    public Button BtnRole;
    public Button BtnScore;

    public Image BgImg;

    //panels
    public Animator GachaAnim;
    public Animator GiftAnim;

    public GameObject PanelGacha;
    public GameObject PanelGift;
    public GameObject PanelRole;

    /// <summary>
    /// Screen position of the new-best label as placed in the scene, captured once in Init;
    /// AdjustIcons slides the label back to this x.
    /// </summary>
    Vector3 m_NewLablePos;

    /// <summary>
    /// Remaining gift wait, computed as last gift time plus wait minus now, in the units of
    /// DateTimeUtils.GetTimeStamp; a negative value means the gift can be taken.
    /// </summary>
    float m_GiftLeftTime;
    /// <summary>
    /// Update only sets this to true and stops recounting once it is true; ComputeGiftLeftTime,
    /// called from AdjustIcons and AcceptGift, is the only place that can clear it.
    /// </summary>
    bool m_CanAcceptGift;
    /// <summary>
    /// Guards Init so listeners are added only once; adding a listener a second time would make
    /// each press fire twice.
    /// </summary>
    bool m_HasInited;

    Animator m_GachaAnimator;
    Animator m_GiftAnimator;

    /// <summary>
    /// True between Show and Hide; Update honors Escape only while it is set.
    /// </summary>
    public bool IsShowing;

    void Start()
    {
    }

    /// <summary>
    /// Called from Show after the panel is activated, which matters because GameObject.Find only
    /// returns active objects; a button inactive at that moment would give null and fail in
    /// GetComponent.
    /// </summary>
    void Init()
    {
        m_HasInited = true;
        PanelGacha.SetActive(false);
        PanelGift.SetActive(false);

        // Keys are scene object names. OnClick dispatches on sender.name, so each key, its scene
        // object and the matching case must all carry the same name.
        Hashtable hash = new Hashtable();
        hash.Add("BtnSettingOver", "Button");
        hash.Add("BtnRoleOver", "Button");
        hash.Add("BtnRestart", "Button");
        hash.Add("BtnScore", "Button");
        hash.Add("BtnHome", "Button");
        hash.Add("BtnMovie", "Button");
        hash.Add("BtnGacha", "Button");
        hash.Add("BtnGift", "Button");
        hash.Add("BtnRestartBig", "Button");
        hash.Add("BtnShareInOver", "Button");

        foreach (DictionaryEntry entry in hash)
        {
            string key = entry.Key as string;
            string value = entry.Value as string;

            GameObject btnObj = GameObject.Find(key);
            if (value == "Button")
            {
                Button btn = btnObj.GetComponent<Button>();
                // Each iteration declares its own btnObj, so every listener passes its own button
                // to OnClick.
                btn.onClick.AddListener(() =>
                {
                    OnClick(btnObj);
                });
            }
        }


        LabelBest.text = LocalDatalManager.Instance.BestScore + "";
        LabelScore.text = ScoreManager.Instance.Score + "";

        m_NewLablePos = LabelNew.transform.position;

        m_GachaAnimator = GachaAnim.GetComponent<Animator>();
        m_GiftAnimator = GiftAnim.GetComponent<Animator>();
    }

    /// <summary>
    /// Callback for the rewarded video; the result arrives as the ShowResult name in text. Music is
    /// re-enabled for every outcome because BtnMovie turned it off before the video.
    /// </summary>
    void OnMBEResultReceived(string message)
    {
        LocalDatalManager.Instance.EnableMusic = true;

        // A finished video credits MovieAddCoin and refreshes the coin layer and the prize button.
        // It then calls Show again, which redoes the layout so the new total can move the prize
        // machine into the center.
        if (message == "Finished")
        {
            LocalDatalManager.Instance.AddCoin(ConfigManager.Instance.MovieAddCoin);
            UIManager.Instance.LayerCoin.UpdateCoin();
            UpdateCoinLabel();

            Show();
            // Leaves the movie button clickable only if another video is ready.
            BtnMovie.interactable = AdManager.Instance.IsVideoReady();
        }
        else if (message == "Failed")
        {}
        else if (message == "Skipped")
        {
            BtnMovie.interactable = AdManager.Instance.IsVideoReady();
        }
    }


    /// <summary>
    /// Plays the click sound first, then dispatches on the name of the pressed object as registered
    /// in Init.
    /// </summary>
    void OnClick(GameObject sender)
    {
        AudioManager.Instance.PlayBtnEffect();
        switch (sender.name)
        {
            // Both restart buttons make the same call; ReStartGame(true) is used instead by Home
            // and by Escape in Update.
            case "BtnRestart":
                GameController.Instance.ReStartGame(false);
                break;
            case "BtnRestartBig":
                GameController.Instance.ReStartGame(false);
                break;
            case "BtnScore":
                HEGameKit.ShowLeaderboard();
                break;
            case "BtnHome":
                GameController.Instance.ReStartGame(true);
                break;
            case "BtnMovie":
                // Clearing CanPlay keeps AdjustIcons from offering the video slot on the next
                // layout; the outcome comes back through OnMBEResultReceived.
                AdManager.Instance.CanPlay = false;
			    AdManager.Instance.ShowAdVideo(new ShowOptions { resultCallback = result => OnMBEResultReceived(""+result) });
                LocalDatalManager.Instance.EnableMusic = false;
                HEGspKit.DC101("ads", "hit_video_ads", string.Empty);
                break;
            case "BtnGift":
                // Presses are ignored until the wait has passed, independent of the interactable
                // state set by EnableGiftTimeLabel.
                if (!m_CanAcceptGift)
                {
                    return;
                }
                AcceptGift();
                break;
            case "BtnGacha":
                Debug.Log("Show Gacha");
                PanelGacha.GetComponent<PanelGacha>().Show();
                break;
            case "BtnSettingOver":
                UIManager.Instance.LayerSetting.Show();
                break;
            case "BtnRoleOver":
                PanelRole.GetComponent<PanelRole>().Show();
                // Leaving for the role panel hides the death animation and the coin layer, then
                // deactivates this panel directly.
                GameController.Instance.DeadAnimGo.SetActive(false);
                UIManager.Instance.LayerCoin.gameObject.SetActive(false);

                gameObject.SetActive(false);
            break;
            case "BtnShareInOver":
                // Shares a screenshot with a translated message that takes the score as its
                // parameter, plus the iOS download link, and logs two share events.
                HEPlatform.ShareWithScreenshot(HESingleton<Localizatron>.Instance.Translate("kShareGameOver00", "score", ScoreManager.Instance.Score.ToString()), ConfigManager.Instance.AppIOSDownLoadUrl);
                HEGspKit.DC101("Share", "GameOver", "{\"score\":" + ScoreManager.Instance.Score + "}");
                HEGspKit.DC101("share", "hit_share", string.Empty);
            break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }
    public void Show()
    {
        // Show also runs again after a finished video and when the gift panel closes, so
        // everything below repeats on each call, while Init runs only once.
        gameObject.SetActive(true);
        if (!m_HasInited)
        {
            Init();
        }
        IsShowing = true;

        // Random.Range with ints excludes 100, so the values 0..99 give 80 hits in 100: an
        // interstitial follows about 80% of games that scored more than 1.
        if (ScoreManager.Instance.Score > 1 && Random.Range(0, 100) < 80)
        {
            AdManager.Instance.ShowInterstitial();
        }

        UIManager.Instance.LayerCoin.Show(true);

        BgImg.overrideSprite = WeatherResManager.Instance.ResList[GameManager.Instance.WeatherIndex].Sky;
        UpdateCoinLabel();

        AdjustIcons();
    }

    void AdjustIcons()
    {
        // Every pop animation starts after delay seconds and runs three steps of time seconds
        // each: overshoot to 1.2, undershoot to 0.9, then settle at 1.
        float delay = 0.5f;
        float time = 0.2f;
        bool isBtnRestart = false;




        // The labels turn transparent at once, then fade in with durations of 0.33 to 0.5 seconds,
        // so the score title appears first and the best values last.
        LabelScoreTitle.CrossFadeAlpha(0f, 0f, true);
        LabelBestTitle.CrossFadeAlpha(0f, 0f, true);
        LabelBest.CrossFadeAlpha(0f, 0f, true);
        LabelScore.CrossFadeAlpha(0f, 0f, true);
        LabelScoreTitle.CrossFadeAlpha(1f, 0.33f, true);
        LabelScore.CrossFadeAlpha(1f, 0.4f, true);
        LabelBestTitle.CrossFadeAlpha(1f, 0.5f, true);
        LabelBest.CrossFadeAlpha(1f, 0.5f, true);

        LabelBest.text = LocalDatalManager.Instance.BestScore + "";
        LabelScore.text = ScoreManager.Instance.Score + "";

        // On Chinese systems the number labels switch to the first font in their LocalizatronText
        // list.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            LabelBest.font = LabelBest.gameObject.GetComponent<LocalizatronText>().FontsList[0].Font;
            LabelScore.font = LabelScore.gameObject.GetComponent<LocalizatronText>().FontsList[0].Font;
        }

        // Radius of the fan, taken from the current distance between the center anchor and the
        // settings button.
        float length = Vector2.Distance(Circle.transform.position, BtnSetting.transform.position);


        int count = 4;
        // fan is 3π/4, or 135 degrees, centered on 3π/2 so the buttons hang below the center:
        // startAngle is 270 − 67.5 = 202.5 degrees. With five buttons the step is 135/4 = 33.75
        // degrees, giving 202.5, 236.25, 270, 303.75 and 337.5, so Restart, the third, sits
        // straight below.
        float fan = (3.1415926f / 4) * 3;

        List<GameObject> btns = new List<GameObject>();


        // The center slot is chosen in priority order: prize machine when affordable, then gift,
        // then video, then big restart. Each branch activates one center button and hides the
        // other three.
        if (LocalDatalManager.Instance.Coin >= ConfigManager.Instance.RollCost)
        {
            BtnGaCha.gameObject.SetActive(true);
            BtnMovie.gameObject.SetActive(false);
            BtnGift.gameObject.SetActive(false);
            BtnRestartBig.gameObject.SetActive(false);

            BtnGaCha.transform.position = Circle.transform.position;
            // From here on Circle is the prize button's background, so the fan below is laid out
            // around it.
            Circle = BtnGaCha.transform.FindChild("ButtonBg").gameObject;
            // The center icon goes first in btns so the animation loop treats index 0 as the
            // enlarged one.
            btns.Add(BtnGaCha.transform.FindChild("Icon").gameObject);
            float angle = fan / count;
            float startAngle = 3 * 3.1415926f / 2 - fan / 2;

            BtnSetting.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 0 * angle), Mathf.Sin(startAngle + 0 * angle)) * length;
            BtnHome.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 1 * angle), Mathf.Sin(startAngle + 1 * angle)) * length;
            BtnRestart.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 2 * angle), Mathf.Sin(startAngle + 2 * angle)) * length;
            BtnRole.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 3 * angle), Mathf.Sin(startAngle + 3 * angle)) * length;
            BtnScore.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 4 * angle), Mathf.Sin(startAngle + 4 * angle)) * length;
        }
        else
        {
            // The gift timer is recomputed only on this path; when the prize machine wins the
            // center, Update keeps the flag current instead.
            ComputeGiftLeftTime();
            if (m_CanAcceptGift)
            {
                BtnGaCha.gameObject.SetActive(false);
                BtnMovie.gameObject.SetActive(false);
                BtnGift.gameObject.SetActive(true);
                BtnRestartBig.gameObject.SetActive(false);

                BtnGift.transform.position = Circle.transform.position;
                Circle = BtnGift.transform.FindChild("ButtonBg").gameObject;
                btns.Add(BtnGift.transform.FindChild("Icon").gameObject);

                float angle = fan / count;
                float startAngle = 3 * 3.1415926f / 2 - fan / 2;

                BtnSetting.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 0 * angle), Mathf.Sin(startAngle + 0 * angle)) * length;
                BtnHome.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 1 * angle), Mathf.Sin(startAngle + 1 * angle)) * length;
                BtnRestart.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 2 * angle), Mathf.Sin(startAngle + 2 * angle)) * length;
                BtnRole.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 3 * angle), Mathf.Sin(startAngle + 3 * angle)) * length;
                BtnScore.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 4 * angle), Mathf.Sin(startAngle + 4 * angle)) * length;

            }
            else if (AdManager.Instance.CanPlay && AdManager.Instance.IsVideoReady())
            {
                BtnGaCha.gameObject.SetActive(false);
                BtnMovie.gameObject.SetActive(true);
                // Logs that a video offer was displayed.
                HEGspKit.DC101("ads", "display_video_ads", string.Empty);
                BtnGift.gameObject.SetActive(false);
                BtnRestartBig.gameObject.SetActive(false);

                BtnMovie.transform.position = Circle.transform.position;
                Circle = BtnMovie.transform.FindChild("ButtonBg").gameObject;
                btns.Add(BtnMovie.transform.FindChild("Icon").gameObject);

                float angle = fan / count;
                float startAngle = 3 * 3.1415926f / 2 - fan / 2;

                BtnSetting.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 0 * angle), Mathf.Sin(startAngle + 0 * angle)) * length;
                BtnHome.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 1 * angle), Mathf.Sin(startAngle + 1 * angle)) * length;
                BtnRestart.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 2 * angle), Mathf.Sin(startAngle + 2 * angle)) * length;
                BtnRole.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 3 * angle), Mathf.Sin(startAngle + 3 * angle)) * length;
                BtnScore.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 4 * angle), Mathf.Sin(startAngle + 4 * angle)) * length;

            }
            else
            {
                // With no feature for the center, the big restart takes it and the small Restart
                // leaves the fan.
                isBtnRestart = true;
                BtnRestartBig.gameObject.SetActive(true);
                BtnGaCha.gameObject.SetActive(false);
                BtnMovie.gameObject.SetActive(false);
                BtnGift.gameObject.SetActive(false);

                BtnRestartBig.transform.position = Circle.transform.position;
                Circle = BtnRestartBig.transform.FindChild("ButtonBg").gameObject;
                btns.Add(BtnRestartBig.transform.FindChild("Icon").gameObject);

                // Four buttons share the fan, so the step is 135/3 = 45 degrees: 202.5, 247.5,
                // 292.5 and 337.5.
                float angle = fan / (count - 1);
                float startAngle = 3 * 3.1415926f / 2 - fan / 2;

                BtnSetting.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 0 * angle), Mathf.Sin(startAngle + 0 * angle)) * length;
                BtnHome.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 1 * angle), Mathf.Sin(startAngle + 1 * angle)) * length;
                BtnRole.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 2 * angle), Mathf.Sin(startAngle + 2 * angle)) * length;
                BtnScore.transform.position = Circle.transform.position + new Vector3(Mathf.Cos(startAngle + 3 * angle), Mathf.Sin(startAngle + 3 * angle)) * length;
            }
        }


        // The order of btns sets the stagger: center icon, Settings, Restart when shown, Home,
        // Role, Score.
        btns.Add(BtnSetting.gameObject);
        if (!isBtnRestart)
        {
            btns.Add(BtnRestart.gameObject);
        }
        else
        {
            // The small Restart stays active, so it is parked three screen heights up, out of
            // view, instead of being hidden.
            BtnRestart.transform.position = new Vector2(0, 3 * Screen.height);
        }

        btns.Add(BtnHome.gameObject);
        btns.Add(BtnRole.gameObject);
        btns.Add(BtnScore.gameObject);


        int index = 0;

        // The ring starts its pop 0.05 s before the icons, at 0.45 s.
        Circle.transform.localScale = Vector3.zero;
        iTween.ScaleTo(Circle, iTween.Hash("delay", delay - 0.05f + time * 0, "scale", Vector3.one * 1.2f, "time", time));
        iTween.ScaleTo(Circle, iTween.Hash("delay", delay - 0.05f + time * 1, "scale", Vector3.one * 0.9f, "time", time));
        iTween.ScaleTo(Circle, iTween.Hash("delay", delay - 0.05f + time * 2, "scale", Vector3.one, "time", time));

        // The video base pops with the ring only when the movie button is the center.
        if (BtnMovie.gameObject.activeInHierarchy)
        {
            MovieBottom.transform.localScale = Vector3.zero;
            iTween.ScaleTo(MovieBottom, iTween.Hash("delay", delay - 0.05f + time * 0, "scale", Vector3.one * 1.2f, "time", time));
            iTween.ScaleTo(MovieBottom, iTween.Hash("delay", delay - 0.05f + time * 1, "scale", Vector3.one * 0.9f, "time", time));
            iTween.ScaleTo(MovieBottom, iTween.Hash("delay", delay - 0.05f + time * 2, "scale", Vector3.one, "time", time));
        }

        foreach (GameObject btn in btns)
        {
            // Stops tweens left from an earlier Show so they cannot override the reset to zero.
            iTween.Stop(btn);
            btn.transform.localScale = new Vector3(0, 0, 0);

            // Index 0, the center icon, ends at 1.5, or at 1.8 for the big restart. Each later
            // button starts 0.05 s after the one before it: index 5 starts at 0.5 + 0.25 = 0.75 s
            // and settles at 1.35 s.
            if (index == 0)
            {
                if (isBtnRestart)
                {
                    iTween.ScaleTo(btn, iTween.Hash("delay", delay + index * 0.05f + time * 0, "scale", Vector3.one * 1.8f * 1.2f, "time", time));
                    iTween.ScaleTo(btn, iTween.Hash("delay", delay + index * 0.05f + time * 1, "scale", Vector3.one * 1.8f * 0.9f, "time", time));
                    iTween.ScaleTo(btn, iTween.Hash("delay", delay + index * 0.05f + time * 2, "scale", Vector3.one * 1.8f, "time", time));
                }
                else
                {
                    iTween.ScaleTo(btn, iTween.Hash("delay", delay + index * 0.05f + time * 0, "scale", Vector3.one * 1.5f * 1.2f, "time", time));
                    iTween.ScaleTo(btn, iTween.Hash("delay", delay + index * 0.05f + time * 1, "scale", Vector3.one * 1.5f * 0.9f, "time", time));
                    iTween.ScaleTo(btn, iTween.Hash("delay", delay + index * 0.05f + time * 2, "scale", Vector3.one * 1.5f, "time", time));
                }
            }
            else
            {
                iTween.ScaleTo(btn, iTween.Hash("delay", delay + index * 0.05f + time * 0, "scale", Vector3.one * 1.2f, "time", time));
                iTween.ScaleTo(btn, iTween.Hash("delay", delay + index * 0.05f + time * 1, "scale", Vector3.one * 0.9f, "time", time));
                iTween.ScaleTo(btn, iTween.Hash("delay", delay + index * 0.05f + time * 2, "scale", Vector3.one, "time", time));
            }
            index++;
        }

        // On a new best the label starts at twice the screen width, off to the right, and slides
        // back to its stored x after 1.05 s.
        if (GameManager.Instance.OverBest)
        {
            LabelNew.SetActive(true);
            Vector3 pos = m_NewLablePos;
            float x = pos.x;
            pos.x = Screen.width * 2;
            LabelNew.transform.position = pos;
            iTween.MoveTo(LabelNew, iTween.Hash("delay", 1.05f, "x", x, "time", 0.1F, "easetype", iTween.EaseType.easeOutExpo));
            AudioManager.Instance.PlayBestEffect();
        }
        else
        {
            LabelNew.SetActive(false);
        }
    }

    public void Hide()
    {
        // Clears IsShowing and hides the coin layer that Show displayed.
        IsShowing = false;
        gameObject.SetActive(false);
        UIManager.Instance.LayerCoin.Hide();
    }

    void Update()
    {
        // Update runs only while the panel is active, so the gift check pauses while it is hidden;
        // ComputeGiftLeftTime in AdjustIcons catches up on the next Show.
        if (!m_CanAcceptGift)
        {
            UpdateGiftLabel();
            // The gift animation idles while waiting and plays its tip once the gift is ready;
            // Play is issued every frame.
            m_GiftAnimator.Play("gift_idle");
        }
        else
        {
            m_GiftAnimator.Play("gift_tip");
        }

        if (IsShowing && Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape behaves like the Home button.
            GameController.Instance.ReStartGame(true);
        }
    }

    void UpdateGiftLabel()
    {
        // Recomputes the remaining wait from the stored time each frame instead of counting down,
        // so it stays correct across pauses. Example: last 1000, wait 600, now 1599 leaves 1 minus
        // the frame time, still waiting; at 1601 it is -1 and the gift becomes ready.
        long lastGiftTime = LocalDatalManager.Instance.LastGiftTime;

        m_GiftLeftTime = lastGiftTime + LocalDatalManager.Instance.GetGiftWaitTime() - DateTimeUtils.GetTimeStamp(true);
        m_GiftLeftTime -= Time.deltaTime;

        if (m_GiftLeftTime < 0)
        {
            m_CanAcceptGift = true;
            EnableGiftTimeLabel(false);
        }
    }

    /// <summary>
    /// Below RollCost coins the prize button is disabled and idles; from RollCost it is enabled and
    /// plays its tip animation.
    /// </summary>
    void UpdateCoinLabel()
    {
        if (LocalDatalManager.Instance.Coin < ConfigManager.Instance.RollCost)
        {
            Debug.Log("Cant enter gacha");
            BtnGaCha.interactable = false;
            GachaAnim.GetComponent<Animator>().Play("gacha_idle");
        }
        else
        {
            BtnGaCha.interactable = true;
            GachaAnim.GetComponent<Animator>().Play("gacha_tip");
        }
    }

    void EnableGiftTimeLabel(bool enable)
    {
        // The argument says whether the wait is still running, so the gift button is clickable
        // exactly when it is false.
        BtnGift.interactable = !enable;
    }

    /// <summary>
    /// Exactly zero remaining still counts as waiting. The gift button is enabled only when ready,
    /// also when the wait passed while the panel was hidden and Update did not run.
    /// </summary>
    void ComputeGiftLeftTime()
    {
        long lastGiftTime = LocalDatalManager.Instance.LastGiftTime;

        m_GiftLeftTime = lastGiftTime + LocalDatalManager.Instance.GetGiftWaitTime() - DateTimeUtils.GetTimeStamp(true);

        m_CanAcceptGift = m_GiftLeftTime < 0;
        EnableGiftTimeLabel(!m_CanAcceptGift);
    }

    /// <summary>
    /// GameManager.AcceptGift returns the coin amount that PanelGift displays. Recomputing
    /// afterwards disables the gift button and lets Update resume the countdown.
    /// </summary>
    void AcceptGift()
    {
        int coinNum = GameManager.Instance.AcceptGift();
        PanelGift.GetComponent<PanelGift>().Show(coinNum);
        ComputeGiftLeftTime();
        UpdateCoinLabel();
    }

    string GetTimeFormatString(int second)
    {
        // Formats seconds as hours:minutes:seconds with two digits each: 3725 gives 01:02:05.
        // Hours are not wrapped, so 90000 gives 25:00:00. Zero and negative values give all zeros.
        if (second <= 0)
        {
            return "00:00:00";
        }
        int hour = second / 3600;
        int min = (second % 3600) / 60;
        int sec = second % 60;

        return string.Format("{0:D2}:", hour) + string.Format("{0:D2}:", min) + string.Format("{0:D2}", sec);
    }

    void OnEnable()
    {
        // Runs on each activation, including the SetActive in Show before Init, so the prize
        // button matches the coin total whenever the panel reappears.
        UpdateCoinLabel();
    }
}
