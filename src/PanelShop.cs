/*
 * Shows and hides a shop panel whose close button and Escape key return to the home or game-over
 * panel, depending on GameManager.GameStatus. Show sets the background to the current weather sky,
 * and IsShowing gates the Escape handling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelShop : MonoBehaviour {
	public GameObject PanelGameHome;
	public GameObject PanelGameOn;
	public GameObject PanelGameOver;
	public bool IsShowing;
	public Image BgImg;
	// Use this for initialization
	void Start () {
		// Buttons are looked up by GameObject name, so both must be active in the scene when Start
		// runs.
		Hashtable btns = new Hashtable();
		btns.Add ("BtnCloseShop","Button");
		btns.Add ("Commodity","Button");

		foreach (DictionaryEntry item in btns) {
			var key = item.Key as string;
			var type = item.Value as string;
			GameObject btnObj = GameObject.Find (key);
			if (type == "Button") {
				Button btn = btnObj.GetComponent<Button> ();
				btn.onClick.AddListener (() => {
					OnClick (btnObj);
				});
			}
		}

	}
	/// <summary>
	/// Raises the click event.
	/// 按钮点击处理事件
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void OnClick(GameObject sender){
		//播放声音
		AudioManager.Instance.PlayBtnEffect ();

		switch (sender.name) {
		case "BtnCloseShop":
			// The panel to return to is chosen by game state; any other state only logs and still
			// hides the shop.
			switch(GameManager.Instance.GameStatus){
			case GameManager.GameStatusType.GameHome:
				PanelGameHome.GetComponent<PanelGameHome> ().Show ();
				break;
			case GameManager.GameStatusType.GameOver:
				PanelGameOver.GetComponent<PanelGameOver> ().Show ();
				break;
			default:
				Debug.Log ("面板切换错误，非法的游戏状态");
				break;
			}
			//点击返回主界面 
			Hide ();
			break;
		case "Commodity":
			// Clicking a commodity only logs for now; nothing is bought.
			Debug.Log("Commodity 被点击");
			break;
		default:
			Debug.Log ("未知的按钮");
			break;
			
		}
	}

	/// <summary>
	/// 按键更新
	/// </summary>
	private void Update(){
		// IsShowing is set by Show and cleared by Hide, so Escape is handled only while the shop
		// is open.
		if(IsShowing && Input.GetKeyDown(KeyCode.Escape)){
			switch(GameManager.Instance.GameStatus){
			case GameManager.GameStatusType.GameHome:
				PanelGameHome.GetComponent<PanelGameHome> ().Show ();
				break;
			case GameManager.GameStatusType.GameOver:
				PanelGameOver.GetComponent<PanelGameOver> ().Show ();
				break;
			default:
				Debug.Log ("面板切换错误，非法的游戏状态");
				break;
			}
			//点击返回主界面 
			Hide ();
		}
	}

	/// <summary>
	/// Show 显示界面
	/// </summary>
	public void Show(){
		this.IsShowing = true;
		// The sprite is indexed by the current weather, so WeatherIndex must be within ResList.
		BgImg.overrideSprite = WeatherResManager.Instance.ResList [GameManager.Instance.WeatherIndex].Sky;
		this.gameObject.SetActive (true);
	}

	/// <summary>
	/// Hide 隐藏界面
	/// </summary>
	public void Hide(){
		this.IsShowing = false;
		this.gameObject.SetActive (false);
	}
}
