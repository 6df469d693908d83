/*
 * Shows the in-play HUD: the score label, a PERFECT popup, tutorial tips and a photo button. Show
 * and Hide toggle the panel together with the coin layer and the banner ad. Escape during play
 * kills the player and restarts at the home screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelGameOn : MonoBehaviour
{
	#region Edit in editor
	public Text LabelScoreText;
	public GameObject LabelPerfect;
	public Transform SkyGlowTransform;
	public Text LabelTutTips;
    public Button BtnPhotoInGameOn;
	#endregion
	
	void Start()
	{
		Hashtable itemsTable = new Hashtable();
		itemsTable.Add("BtnPhotoInGameOn", "Button");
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

		// Starts the PERFECT label invisible so ShowPerfect can fade it in.
		LabelPerfect.GetComponent<Text>().CrossFadeAlpha(0, 0, false);
		LabelTutTips.CrossFadeAlpha(1, 0, false);
		LabelScoreText.gameObject.transform.position = SkyGlowTransform.transform.position;
	}
	
	void Update()
	{
		// No visibility flag is checked because Update runs only while this panel's object is
		// active.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// A player that is already dead is left alone.
			if(RoleManager.Instance.IsDead())
			{
				return;
			}
			Hide();
			RoleManager.Instance.SetDead();
			// The player object is destroyed 0.1 s after SetDead marks it dead.
			Destroy(RoleManager.Instance.Player, 0.1f);
			GameManager.Instance.GameStatus = GameManager.GameStatusType.GameHome;
			GameController.Instance.ReStartGame(true);
		}
	}
	
	public void UpdateScore()
	{
	    LabelScoreText.text = "" + ScoreManager.Instance.Score;
		return;
	}
	
	public void ShowPerfect()
	{
		Vector3 perfectTmpPosition = LabelPerfect.transform.position;
		float perfectTmpY = perfectTmpPosition.y;
		// Drops the label 5 units and tweens it back up over 0.45 s while it fades in over 1 s;
		// HidePerfect fades it out at 1.5 s over 0.3 s.
		perfectTmpPosition.y -= 5;
		LabelPerfect.transform.position = perfectTmpPosition;
		iTween.MoveTo(LabelPerfect, iTween.Hash("y", perfectTmpY, "time", 0.45f));
		LabelPerfect.GetComponent<Text>().CrossFadeAlpha(1, 1, false);
		Invoke("HidePerfect", 1.5f);
	}
	
	void HidePerfect()
	{
		LabelPerfect.GetComponent<Text>().CrossFadeAlpha(0, 0.3f, false);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		UIManager.Instance.LayerCoin.Show(false);
		LabelScoreText.CrossFadeAlpha(1, 1, false);
		LabelTutTips.CrossFadeAlpha(1, 0, false);
		LabelPerfect.GetComponent<Text>().CrossFadeAlpha(0, 0, false);
		UpdateScore();
        AdManager.Instance.ShowBanner();
		return;
	}
	
	public void Hide()
	{
		// Alpha drops instantly so the next Show fades the score back in over 1 s.
		LabelScoreText.CrossFadeAlpha(0, 0, false);
		gameObject.SetActive(false);
		UIManager.Instance.LayerCoin.Hide();
		return;
	}

	void OnClick(GameObject sender)
	{
        switch (sender.name)
        {
            case "BtnPhotoInGameOn":
                PhotoManager.Instance.CaptureCustomScreen();

                UIManager.Instance.LayerPhoto.Show();
                // The coroutine is started by name, which must match AfterLayerPhotoAppear; it
                // re-enables the button 1.45 s later.
                StartCoroutine("AfterLayerPhotoAppear");
                BtnPhotoInGameOn.interactable = false;
                break;

            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }
	
	IEnumerator AfterLayerPhotoAppear()
	{
        yield return new WaitForSeconds(1.45f);
        this.BtnPhotoInGameOn.interactable = true;
    }
	
}
