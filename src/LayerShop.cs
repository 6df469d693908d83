/*
 * Runs the in-game shop layer. Start wires its buttons by object name to OnClick. Show fills the
 * coin-pack tables on first use and refreshes the reward-video button, and Hide closes the layer.
 * Purchases go out through HEGspKit.RequestPayment and come back through PaymentComplete, which
 * credits coins; the reward video goes through AdManager and returns through OnMBEResultReceived.
 * Init, run by Show, must come before RequestPayment or PaymentComplete reads the tables.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LayerShop : MonoBehaviour
{

    /// <summary>
    /// Set by Init so the tables are built once, on the first Show.
    /// </summary>
    private bool m_HasInited = false;

    public List<Text> PriceTextList;
    public GameObject NoAdsTips;
    public bool IsShowing;

    public GameObject IAPContainer;
    public GameObject BtnMovieInShop;

    private string[] m_IapIds;
    private int[] m_IapVals;

    void Start()
    {
        Hashtable itemsTable = new Hashtable();
        itemsTable.Add("BtnCloseShop", "Button");

        // GameObject.Find only returns active objects, so BtnMovieInShop is activated here, before
        // the lookup loop below searches for it.
        IAPContainer.SetActive(false);
        BtnMovieInShop.SetActive(true);
        itemsTable.Add("BtnMovieInShop", "Button");

        foreach (DictionaryEntry item in itemsTable)
        {
            string itemName = item.Key as string;
            string itemType = item.Value as string;
            // Every listed name must resolve to an active object carrying a Button; otherwise the
            // GetComponent call below throws.
            GameObject btnObj = GameObject.Find(itemName);
            if (itemType == "Button")
            {
                var btn = btnObj.GetComponent<Button>();
                btn.onClick.AddListener(() => { OnClick(btnObj); });
            }
        }

        return;
    }

    void ShowPayment()
    {
        HEGspKit.ShowPayment("gapjumpcharacter012,gapjumpcharacter003,gapjumpcharacter004");
    }

    void Init()
    {
        m_HasInited = true;

        // Parallel arrays: entry i of m_IapVals is the coin amount for product m_IapIds[i].
        m_IapIds = new string[] { "gapjumpcoin001", "gapjumpcoin002", "gapjumpcoin003", "gapjumpcoin004" };
        m_IapVals = new int[] { 300, 880, 2680, 4280 };
    }


    void Update()
    {
        if (IsShowing && Input.GetKeyDown(KeyCode.Escape))
        {
            Hide();
        }
    }

    void OnClick(GameObject sender)
    {
        AudioManager.Instance.PlayBtnEffect();

        if (sender.name.Contains("BtnCommodity"))
        {
            // The digits after the prefix are a zero-based index into m_IapIds, e.g.
            // "BtnCommodity2" gives 2 and requests m_IapIds[2].
            RequestPayment(int.Parse(sender.name.Substring("BtnCommodity".Length)));
        }
        else
        {
            switch (sender.name)
            {
                case "BtnCloseShop":
                    Hide();
                    break;

                case "BtnMovieInShop":
                    // Music is switched off below and stays off until OnMBEResultReceived turns it
                    // back on, which it does for every result.
                    AdManager.Instance.CanPlay = false;
                    AdManager.Instance.ShowAdVideo(new ShowOptions
                    {
                        resultCallback = result =>
                        {
                            // The ShowResult value arrives as its enum name, such as "Finished" or
                            // "Skipped".
                            OnMBEResultReceived(result.ToString());
                        }
                    });
                    LocalDatalManager.Instance.EnableMusic = false;
                    HEGspKit.DC101("ads", "hit_video_ads", string.Empty);
                    break;

                default:
                    Debug.Log("undefine name:" + sender.name);
                    break;
            }
        }
    }

    void RequestPayment(int index)
    {
        string itemId = m_IapIds[index];
        HEGspKit.RequestPayment(itemId);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        if (!m_HasInited)
        {
            Init();
        }
        IsShowing = true;
        NoAdsTips.SetActive(false);
        BtnMovieInShop.GetComponent<Button>().interactable = AdManager.Instance.IsVideoReady();
        return;
    }

    public void Hide()
    {
        this.IsShowing = false;
        gameObject.SetActive(false);
    }

    public void PaymentComplete(object sender, HEGameLibEventArgs e)
    {
        Debug.Log("LayerShop message is :" + e.Message);

        // e.Message is expected as "productId,status"; a message with fewer than two
        // comma-separated fields throws at stringArray[1].
        string[] stringArray = e.Message.Split(',');
        string message = stringArray[0];
        string status = stringArray[1];

        if (status == "Success")
        {
            // The product number is one-based: "gapjumpcoin002" leaves "002", which parses to 2,
            // reads m_IapVals[1] and credits 880 coins.
            int addCoin = this.m_IapVals[int.Parse(message.Substring("gapjumpcoin".Length)) - 1];
            LocalDatalManager.Instance.AddCoin(addCoin);
            UIManager.Instance.LayerCoin.UpdateCoin();
            LocalDatalManager.Instance.HasIAP = true;
        }
        else if (status == "IapConfigSuccess")
        {
        }
        else if (status == "Error")
        {
        }
    }

    void UpdatePrice()
    {
        foreach (Text itemText in PriceTextList)
        {
        }
    }

    /// <summary>
    /// Pays the MovieAddCoin reward only on "Finished", then calls Show again so the layer is
    /// visible and refreshed.
    /// </summary>
    void OnMBEResultReceived(string message)
    {
        LocalDatalManager.Instance.EnableMusic = true;
        if (message == "Finished")
        {
            LocalDatalManager.Instance.AddCoin(ConfigManager.Instance.MovieAddCoin);
            UIManager.Instance.LayerCoin.UpdateCoin();
            Show();
            BtnMovieInShop.GetComponent<Button>().interactable = AdManager.Instance.IsVideoReady();
        }
        else if (message == "Failed")
        {
        }
        else if (message == "Skipped")
        {
            // Re-checks video readiness after a skipped ad so the button reflects whether another
            // video can play.
            BtnMovieInShop.GetComponent<Button>().interactable = AdManager.Instance.IsVideoReady();
        }
    }
}
