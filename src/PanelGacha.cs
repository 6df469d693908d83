/*
 * Runs the gacha panel, where coins buy a random character. Show resets the panel and animates the
 * roll button in. The buy button deducts RollCost, takes an index from RoleManager.Roll and starts
 * the opening animation; a timed AfterOpenAnim then spawns the rolled model through NewRole and
 * re-enables the controls. m_CurRollIndex and m_CurRoleGo carry the roll between these steps and
 * the select and share buttons. Hide destroys the model and returns to the game-over panel.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using UnityEngine.UI;

public class PanelGacha : MonoBehaviour
{
	#region edit in editor 
	public Button BtnSelectInGacha;
	public Button BtnShareInGacha;
	public Button BtnRoll;
	public Button BtnCloseGacha;
	public Image BtnRollCoinIcon;
	public Text BtnRollText;
	public Text TextName;
	public GameObject BtnRollContent;
	public GameObject BtnrollBg;
	public Text TextTipNoCoin;
	public Image CoinImage;
	public RuntimeAnimatorController AnimController;
	public GameObject Anim;
	public GameObject LabelNew;
	public Font ChineseFont;
	#endregion
	
	/// <summary>
	/// World-space size used by NewRole to place the spawned model below the Anim object.
	/// </summary>
	private float m_ImgWidth = 1.225f;
	private int m_CurRollIndex = 0;
	private GameObject m_CurRoleGo;
	private Animator m_Anim;
	private bool m_MoneyEnough;
	private bool m_IsNewRole;
	private bool IsShowing;

	void Awake()
	{
		m_Anim = Anim.GetComponent<Animator>();
		m_MoneyEnough = true;
		// A zero scale hides the tip while leaving its object active.
		TextTipNoCoin.transform.localScale = Vector3.zero;
	}
	
	void Start()
	{
		Hashtable itemsTable = new Hashtable();
		itemsTable.Add("BtnCloseGacha", "Button");
		itemsTable.Add("BtnSelectInGacha", "Button");
		itemsTable.Add("BtnShareInGacha", "Button");
		// "Buttonbuy" is the roll button's object name, matched in OnClick.
		itemsTable.Add("Buttonbuy", "Button");
		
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
		
		// These are hidden only after the lookup loop, because GameObject.Find cannot locate
		// inactive objects.
		BtnSelectInGacha.gameObject.SetActive(false);
		BtnShareInGacha.gameObject.SetActive(false);
		LabelNew.SetActive(false);
		return;
	}
	
	void OnClick(GameObject sender)
	{
		AudioManager.Instance.PlayBtnEffect();
	    switch (sender.name)
	    {
	        case "BtnCloseGacha":
	            Hide();
                break;

            case "Buttonbuy":
				// Drops the previous roll's model before rolling again.
				if(m_CurRoleGo != null)
				{
					Destroy (m_CurRoleGo);
				}
				LabelNew.SetActive(false);
				m_CurRollIndex = RoleManager.Instance.Roll();
				BtnRoll.interactable = false;
				// Dims the roll button's icon, coin image and label to about half alpha while it
				// is disabled; AfterOpenAnim restores full alpha.
				BtnRollCoinIcon.color = new Color(1,1,1,0.5019608f);
				CoinImage.color = new Color(1,1,1,0.5019608f);
				BtnRollText.color = new Color(0,0,0,0.5019608f);
				// Closing stays blocked until AfterOpenAnim, so the panel cannot be hidden
				// mid-roll.
				BtnCloseGacha.interactable = false;
				PlayOpenAnim();
				// Coins are deducted with no balance check here; affordability rests on BtnRoll's
				// interactable state, set in Show and AfterOpenAnim.
				LocalDatalManager.Instance.MinusCoin(ConfigManager.Instance.RollCost);
				LayerCoin.Instance.UpdateCoin();
				break;
            
            case "BtnSelectInGacha":
				Hide();
				RoleManager.Instance.ChangePlayerTo(m_CurRollIndex);
				GameController.Instance.ReStartGame(false);
				break;
            
            case "BtnShareInGacha":
                // The rolled role's name is translated first and then inserted into the
                // "kShareGacha00" text under the "name" key.
                HEPlatform.ShareWithScreenshot(HESingleton<Localizatron>.Instance.Translate("kShareGacha00", "name", HESingleton<Localizatron>.Instance.Translate(RoleManager.Instance.RoleList[m_CurRollIndex].Name, null, null).ToString()), ConfigManager.Instance.AppIOSDownLoadUrl);
                // The payload is a small JSON object, e.g. {"roleIndex":3} for index 3.
                HEGspKit.DC101("Share", "Gacha", "{\"roleIndex\":" + m_CurRollIndex + "}");
				break;

			default:
				Debug.Log ("undefine name:" + sender.name);
				break;
		}
	}
	
	void Update()
	{
		// Escape, like BtnCloseGacha, waits for the roll to end.
		if (IsShowing && BtnCloseGacha.interactable && Input.GetKeyDown(KeyCode.Escape))
		{
			Hide();
		}
	}
	
	void UpdateRollBtn()
	{
	}

	void PlayOpenAnim()
	{
		TextName.text = string.Empty;
		BtnSelectInGacha.gameObject.SetActive(false);
		BtnShareInGacha.gameObject.SetActive(false);
		m_Anim.SetTrigger("GachaOut");
		AudioManager.Instance.PlayGachaOutEffect();
		// The string must match the method name; for these 2 seconds the result buttons stay
		// hidden and the roll and close buttons stay disabled.
		Invoke("AfterOpenAnim",2);
	}

	void AfterOpenAnim()
	{
		UpdateRollBtn();
		NewRole();
		// The flag is cleared below, so the NEW label appears once per new character.
		if(GameManager.Instance.IsNewRoleInGacha)
		{
			LabelNew.SetActive(true);
			Vector3 tempPos = LabelNew.transform.position;
			float tempX = tempPos.x;
			// Pushes the label two screen widths to the right, then tweens it back to its original
			// x in 0.1 s after a 0.01 s delay, so it slides in.
			tempPos.x += 2*Screen.width;
			LabelNew.transform.position = tempPos;
			iTween.MoveTo(LabelNew, iTween.Hash( "delay",0.01f, "x", tempX, "time", 0.1f, "easetype", iTween.EaseType.easeOutExpo));
			GameManager.Instance.IsNewRoleInGacha = false;
		}
		else
		{
			LabelNew.SetActive(false);
		}
		// Controls are re-enabled first; the check below then disables the roll again and shows
		// the no-coin tip when Coin is below RollCost.
		BtnRoll.interactable = true;
		BtnRollCoinIcon.color = new Color(1,1,1,1);
		CoinImage.color = new Color(1,1,1,1);
		BtnRollText.color = new Color(0,0,0,1);
		BtnCloseGacha.interactable = true;
		BtnSelectInGacha.gameObject.SetActive(true);
		BtnShareInGacha.gameObject.SetActive(true);
		if(LocalDatalManager.Instance.Coin<ConfigManager.Instance.RollCost)
		{
			BtnRoll.interactable = false;
			BtnRollCoinIcon.color = new Color(1,1,1,0.5019608f);
			CoinImage.color = new Color(1,1,1,0.5019608f);
			BtnRollText.color = new Color(0,0,0,0.5019608f);
			TextTipNoCoin.transform.localScale = Vector3.one;
		}
	}
	
	void NewRole()
	{
		if (m_CurRoleGo != null)
		{
			Destroy(m_CurRoleGo);
		}
		// The offset is evaluated left to right in float: 1.225 * 3 = 3.675, / 8 = 0.459375 units
		// below Anim.
		m_CurRoleGo =
			Instantiate(RoleManager.Instance.RoleList[m_CurRollIndex].Go, Anim.transform.position - new Vector3(0, m_ImgWidth * 3/8, 0), Quaternion.identity) as  GameObject;
		// Swaps in the panel's AnimController and parents the model under the panel.
		m_CurRoleGo.GetComponent<Animator>().runtimeAnimatorController = AnimController;
		m_CurRoleGo.transform.parent = gameObject.transform;
		TextName.text = "" + HESingleton<Localizatron>.Instance.Translate(RoleManager.Instance.RoleList[m_CurRollIndex].Name, null, null);
	    // Any Chinese system language switches the label to ChineseFont; other languages keep the
	    // label's current font.
	    if(Application.systemLanguage == SystemLanguage.Chinese ||
	       Application.systemLanguage == SystemLanguage.ChineseSimplified ||
	       Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			TextName.font = ChineseFont;
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		LabelNew.SetActive(false);
		TextName.text = string.Empty;
		TextTipNoCoin.transform.localScale = Vector3.zero;
		IsShowing = true;
		
		// Stopping first keeps a repeated Show from stacking a second scale tween on the roll
		// background.
		iTween.Stop(BtnrollBg);
		// Width collapses to zero and scales back to full after 1.1 s over 0.27 s; the text and
		// coin icon turn transparent at once and fade in from 1.3 s over 0.2 s.
		BtnrollBg.transform.localScale = new Vector3(0, 1, 1);
		BtnRollContent.transform.FindChild("Text").GetComponent<Text>().CrossFadeAlpha(0, 0, true);
		BtnRollContent.transform.FindChild("Imagecoin").GetComponent<Image>().CrossFadeAlpha(0, 0, true);
		
		iTween.ScaleTo(BtnrollBg.gameObject, iTween.Hash( "delay", 1.1f, "scale", Vector3.one, "easetype",
		                                                 iTween.EaseType.easeOutBack, "time", 0.27f));
		
		UITween.Instance.UICrossFade(BtnRollContent.gameObject, UITween.Hash("delay", 1.3f, "alpha", 1f, "time",
		                                                                     0.2f));

	    // The gacha panel replaces the game-over panel, which Hide reactivates.
	    UIManager.Instance.PanelGameOver.SetActive(false);
		// The roll is enabled here only when affordable; otherwise BtnRoll keeps its previous
		// state.
		if(LocalDatalManager.Instance.Coin>=ConfigManager.Instance.RollCost)
		{
			BtnRoll.interactable = true;
			BtnRollCoinIcon.color = new Color(1,1,1,1);
			CoinImage.color = new Color(1,1,1,1);
			BtnRollText.color = new Color(0,0,0,1);
			TextTipNoCoin.transform.localScale = Vector3.zero;
		}
		return;
	}
	
	public void Hide()
	{
        BtnSelectInGacha.gameObject.SetActive(false);
        BtnShareInGacha.gameObject.SetActive(false);
        IsShowing = false;
		gameObject.SetActive(false);
		UIManager.Instance.PanelGameOver.SetActive(true);
        // Reverses Show by re-showing the game-over panel, then destroys any spawned model.
        UIManager.Instance.PanelGameOver.GetComponent<PanelGameOver>().Show();
        if (m_CurRoleGo != null)
        {
            Destroy(m_CurRoleGo);
        }
        return;
	}
}
