/*
 * Singleton that holds the scene's UI panels and layers for other scripts. At Start it shows
 * either the home panel or the in-game panel, depending on GameManager's NeedLoadHomeUI, and hides
 * the other. It always deactivates the game-over panel.
 */
using UnityEngine;

public class UIManager : MonoBehaviour 
{
	public static UIManager Instance = null;

	public GameObject PanelGameHome;

	public GameObject PanelGameOn;

	public GameObject PanelGameOver;

	public LayerCoin LayerCoin;

	public LayerShop LayerShop;

	public LayerPhoto LayerPhoto;

	public LayerSetting LayerSetting;

	public LayerPhotoAlbum LayerPhotoAlbum;

	public LayerPromotion LayerPromotion;

	void Awake () 
	{
		if(Instance != null)
		{
			Debug.LogError("More than one UIManager found in the scene");
			return;
		}
		
		Instance = this;
	}

	void Start()
	{
		if(GameManager.Instance.NeedLoadHomeUI)
		{
			PanelGameHome.GetComponent<PanelGameHome>().Show();
			PanelGameOn.GetComponent<PanelGameOn>().Hide();
		}
		else
		{
			PanelGameHome.GetComponent<PanelGameHome>().Hide(true);
			PanelGameOn.GetComponent<PanelGameOn>().Show();
		}
		PanelGameOver.SetActive(false);
	}

	void Update()
	{
	}
}
