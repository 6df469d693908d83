/*
 * Shows the player's coin total from LocalDatalManager as a scene singleton. Start wires the
 * button found by the name "LayerCoin" and then hides the layer, so it stays hidden until Show is
 * called. Show decides whether the add-coin button is visible and whether clicks do anything, and
 * a click opens the shop layer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LayerCoin : MonoBehaviour
{
    public static LayerCoin Instance = null;
    public GameObject BtnAddCoin;
    public Text LabelCoinText;
    
    float m_BtnAddCoinPosX;
    bool m_ShowAddBtn;
    bool addBtnEnable;
    void Awake()
    {
        // A second copy logs an error and leaves Instance pointing at the first one.
        if( Instance != null)
        {
            Debug.LogError("More than one LayerCoin found in the scene");
            return;
        }
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        Hashtable btns = new Hashtable();

        btns.Add("LayerCoin", "Button");
        foreach (DictionaryEntry entry in btns)
        {
            string btnName = entry.Key as string;
            string btnType = entry.Value as string;
            GameObject btnObj =GameObject.Find(btnName);
            if (btnType == "Button" )
            {
                Button btn = btnObj.GetComponent<Button>();
                btn.onClick.AddListener(()=>{ OnClick(btnObj);} );
            }

        }
        // Deactivation comes after the wiring because GameObject.Find returns only active objects.
        gameObject.SetActive(false);
    }

    void OnClick(GameObject sender)
	{
        // addBtnEnable follows the last Show argument, so a layer shown without the add button
        // ignores clicks.
        if (!addBtnEnable)
        {
            return;
        }
        AudioManager.Instance.PlayBtnEffect();
        
		switch (sender.name)
        {
			case "LayerCoin":
                UIManager.Instance.LayerShop.Show();
			break;
			case "BtnAddCoin":
                UIManager.Instance.LayerShop.Show();
			break;
			default:
				Debug.Log("undefine name:" + sender.name);
			break;
		}
	}

    public void Show(bool showAddBtn)
    {
        gameObject.SetActive(true);
        BtnAddCoin.SetActive(showAddBtn);
        m_ShowAddBtn = showAddBtn;
        UpdateCoin();
        addBtnEnable = showAddBtn;
    }

    public void UpdateCoin()
    {
        // Appending string.Empty turns the number into text, so 250 becomes "250".
        LabelCoinText.text = LocalDatalManager.Instance.Coin + string.Empty;
    }
    public void HideAddBtn()
    {
        BtnAddCoin.SetActive(false);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
