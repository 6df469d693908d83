/*
 * Shows a speech bubble above the player in response to game events. It picks a localized line,
 * sizes the bubble to fit the text, and animates it in and out with iTween. ShowDialogue is the
 * entry point, and GameStart must come first, because it schedules Init, which caches the player
 * that Update, AppearDialogueInstantly and OnDead rely on. While m_IsShow is true and the game is
 * on, Update keeps the bubble pinned above the player. Clear resets the per-turn flags that
 * LandTrigger sets and OnBreakRecord checks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogueBubble : MonoBehaviour
{
	public GameObject Dialogue;
	public Text DialogueText;
	public GameObject MoveContainer;
	public static DialogueBubble Instance;
	/// <summary>
	/// LandTrigger shows a Rescue line after a settled landing only when both flags are true, then
	/// clears both.
	/// </summary>
	[HideInInspector] public bool HasJumped = false;
	[HideInInspector] public bool IsLandTriggered = false;
	[HideInInspector] public int CurGround = 0;
	public Transform LeftPoint;
	public Transform RightPoint;

	public Font ChineseFont;


	private Transform m_BubbleTransform;
	private Transform m_PlayerTransfom;
	private GameObject m_Player;
	private bool m_HasInited = false;
	public int LastBestScore = 0;

	public float MinDialogueLength = 100f;
	[HideInInspector] public int EveryTipScore = 15;

	private float m_ImgWidth = 1.225f;
	private bool m_IsShow = false;
	private float m_ScreenRightEdge;
	private float m_ScreenLeftEdge;

	private Vector3 playerPos;

	/// <summary>
	/// Lets the record-break line appear once per turn; Clear sets it back to true.
	/// </summary>
	private bool m_IsNewTurn = true;

	public enum DialogType
	{
		GameStart,
		BreackRecord,
		Rescue,
		ScoreCycle,
		DeadBreakRecord,
		DeadRegret,
		DeadCareless,
		Share,
		CustomCamera,
		GameOver
	}

	void Awake ()
	{
		if (Instance != null) {
			Debug.LogError ("More than one DialogueBubble found in the scene");
			return;
		}

		Instance = this;
	}

	void Start ()
	{
		Vector3 position = Camera.main.transform.position;

		// Half the visible width. For example, size 5 and aspect 0.5625 give
		// 2.8125 units each side. The edges are taken once, from the camera position at Start.
		float halfWidth = Camera.main.aspect * Camera.main.orthographicSize;
		m_ScreenRightEdge = position.x + halfWidth;
		m_ScreenLeftEdge = position.x - halfWidth;
	}

	void Update ()
	{
		if (GameManager.Instance.GameStatus != GameManager.GameStatusType.GameOn) {
			return;
		}
		if (m_IsShow == false) {
			return;
		}
		playerPos = m_PlayerTransfom.position;
		// The offset is two thirds of m_ImgWidth, about 0.817 units above the player.
		playerPos.y += m_ImgWidth * 2f / 3f;
		m_BubbleTransform.position = playerPos;
	}

	private void Init ()
	{
		LastBestScore = LocalDatalManager.Instance.BestScore;
		m_Player = GameObject.FindGameObjectWithTag ("Player");
		m_PlayerTransfom = m_Player.transform;
		m_BubbleTransform = Dialogue.transform;
		AppearDialogue (DialogType.GameStart);
	}

	public void Clear ()
	{
		HasJumped = false;
		IsLandTriggered = false;
		LastBestScore = LocalDatalManager.Instance.BestScore;
		m_IsNewTurn = true;
	}

	public void ShowDialogue (DialogType type)
	{
		Debug.Log ("come into ShowDialogue");

		switch (type) {
		case DialogType.GameStart:
			OnGameStart ();
			break;
		case DialogType.BreackRecord:
			OnBreakRecord ();
			break;
		case DialogType.Rescue:
			OnRescue ();
			break;
		case DialogType.ScoreCycle:
			OnScoreCycle ();
			break;
		case DialogType.CustomCamera:
			OnCustomCamera ();
			return;
		default:
			OnDead (type);
			break;
		}
	}

	private void OnGameStart ()
	{
		Invoke ("Init", 0.1f);
	}

	private void OnBreakRecord ()
	{
		if (m_IsNewTurn) {
			AppearDialogue (DialogType.BreackRecord);
			m_IsNewTurn = false;
		}
	}

	private void OnRescue ()
	{
		AppearDialogue (DialogType.Rescue);
	}

	private void OnScoreCycle ()
	{
		if (GameManager.Instance.GameStatus == GameManager.GameStatusType.GameOver) {
			return;
		}

		// The integer Random.Range excludes its upper bound, so r runs from 1 to 99. 74 of those
		// 99 values show a line, roughly three times in four.
		int r = UnityEngine.Random.Range (1, 100);

		if (r > 25) {
			AppearDialogue (DialogType.ScoreCycle);
		}
	}

	private void OnCustomCamera ()
	{
		AppearDialogueInstantly (DialogType.CustomCamera);

		m_IsShow = true;
	}

	private void OnDead (DialogType type)
	{
		AppearDialogueInstantly (type);

		m_IsShow = false;

		// Keeps the instantly placed bubble on screen. With LeftPoint at -3.0 and the left edge at
		// -2.8125, the bubble moves right by 0.1875. A shifted bubble keeps m_IsShow false, so
		// Update does not drag it back over the player.
		if (LeftPoint.position.x < m_ScreenLeftEdge) {
			Vector3 position = Dialogue.transform.position;
			position.x += m_ScreenLeftEdge - LeftPoint.position.x;
			Dialogue.transform.position = position;


		} else if (RightPoint.position.x > m_ScreenRightEdge) {
			Vector3 position = Dialogue.transform.position;
			position.x -= RightPoint.position.x - m_ScreenRightEdge;
			Dialogue.transform.position = position;
		} else {
			m_IsShow = true;
		}

		// Hides the bubble without animation after 0.8 s, before the 2 s animated hide that
		// AppearDialogueInstantly schedules.
		Invoke ("DisappearDialogueWithNoAnim", 0.8f);

	}

	/// <summary>
	/// Text and size are set at once. The scale-up tween runs after delayTime (0.5 s by default)
	/// and the scale-down starts at 2 s, both through Invoke by name, which reaches the
	/// parameterless overload.
	/// </summary>
	private void AppearDialogue (DialogType type, float delayTime = 0.5f)
	{
		AdjustBubbleAndSeletText (type);
		m_IsShow = true;
		Invoke ("AppearDialogue", delayTime);	
		Invoke ("DisappearDialogue", 2f);	
	}

	private void AppearDialogue ()
	{
		iTween.Stop (Dialogue);
		iTween.ScaleTo (Dialogue, iTween.Hash ("scale", Vector3.one, "time", 0.75f, "easeType", iTween.EaseType.easeOutBack));
	}

	private void AppearDialogueInstantly (DialogType type)
	{
		iTween.Stop (Dialogue);

		AdjustBubbleAndSeletText (type);

		Invoke ("DisappearDialogue", 2f);	

		// Unlike AppearDialogue, there is no tween here: the bubble is full size and above the
		// player in the same frame.
		Dialogue.transform.localScale = Vector3.one;

		Vector3 position = m_Player.transform.position;
		position.y += m_ImgWidth * 2f / 3f;
		Dialogue.transform.position = position;

	}

	public void DisappearDialogue ()
	{
		m_IsShow = true;
		iTween.ScaleTo (Dialogue, iTween.Hash ("scale", Vector3.zero, "time", 0.73f, "easeType", iTween.EaseType.easeInBack));
	}

	private void AdjustBubbleAndSeletText (DialogType type)
	{
		// The key is "dia" plus the enum name, e.g. "diaRescue". The translation holds variants
		// separated by ';', and one of them is drawn at random (index 0 to Length - 1).
		string[] sArray = HESingleton<Localizatron>.Instance.Translate ("dia" + type, null, null).Split (';');

		DialogueText.text = sArray [UnityEngine.Random.Range (0, sArray.Length)];


		if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified
		    || Application.systemLanguage == SystemLanguage.ChineseTraditional) {
			// The font is swapped before measuring, so the width below matches the glyphs that are
			// shown.
			DialogueText.font = ChineseFont;
		}


		float len = TextLenAdjust.GetTextWidth (DialogueText);
		Vector2 size = Dialogue.GetComponent<RectTransform> ().sizeDelta;
		// The bubble is the text width plus 40, but never less than MinDialogueLength: text 150
		// wide gives 190, and text 30 wide gives 100.
		size.x = Mathf.Max (len + 40f, MinDialogueLength);

		Dialogue.GetComponent<RectTransform> ().sizeDelta = size;
	}

	public void DisappearDialogueWithNoAnim ()
	{
		Dialogue.transform.localScale = Vector3.zero;
	}

}
