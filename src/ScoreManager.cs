/*
 * Tracks the run's score and landing count and decides where coins appear. Start builds
 * CoinAppearIndexes as a random list of landing counts. NeedAppearCoin compares LandCount against
 * that list, and CreateCoin places a coin over the gap to the target land, keeping at most two.
 * AddCoin raises the score and may change the weather, bank a coin or show dialogue. Reset
 * rebuilds the state for a new run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour 
{
	public static ScoreManager Instance = null;

	[HideInInspector]
	public int Score = 0;

	public bool HasTmpCoin = false;

	public int LandCount = 0;

	public List<int> CoinAppearIndexes;

	public GameObject CoinPrefab;

	private GameObject m_TargetLand;

	private GameObject m_CoinGo;

	private List<GameObject> m_CoinList;

	void Awake () 
	{
		if(Instance != null)
		{
			Debug.LogError("More than one CoinManager found in the scene");
			return;
		}
		
		Instance = this;
	}

	void Start ()
	{
		m_CoinList = new List<GameObject>();

		CoinAppearIndexes = new List<int>();

		ComputeCoinAppearIndexes();
	}

	public void CreateCoin(GameObject targetLand)
	{
		m_TargetLand = targetLand;

		float leftx = MapGenerator.Instance.CurrentLand.transform.position.x;
		float rightx = m_TargetLand.transform.position.x;

		// halfGap is half the horizontal gap, and midpoint is the center between the two lands.
		float halfGap = (rightx - leftx) / 2.0f;
		float midpoint = rightx - halfGap;

		// X is drawn between the gap's midpoint and the target land's x, so it stays in the right
		// half.
		float coinPosX = Random.Range((leftx + halfGap) * 100, rightx * 100) * 0.01f;
		// Y follows a semicircle of radius halfGap over the gap, measured from the top of the
		// current land. coinPosX stays within the radius, so the square root argument is not
		// negative.
		float standardY = MapGenerator.Instance.CurrentLand.transform.position.y + MapGenerator.Instance.CurrentLand.GetComponent<SpriteRenderer>().bounds.size.y + Mathf.Sqrt(Mathf.Pow(halfGap, 2) - Mathf.Pow(coinPosX - midpoint, 2));
		// Height is the current land's y plus its sprite height plus the arc, and never less than
		// 0.45 above the target land's. Example: lands at x 0 and 4 give halfGap 2 and midpoint 2,
		// so x 3 rises sqrt(4 - 1) ≈ 1.73.
		float coinPosY = Mathf.Max(standardY, m_TargetLand.transform.position.y + m_TargetLand.GetComponent<SpriteRenderer>().bounds.size.y + 0.45f);

		m_CoinGo = Instantiate(CoinPrefab, new Vector3(coinPosX, coinPosY, 0), Quaternion.identity) as GameObject;

		m_CoinGo.transform.parent = MapGenerator.Instance.MoveContainer.transform;

		m_CoinList.Add(m_CoinGo);
		// Once a third coin exists, the oldest is scheduled for destruction after 2 s and dropped
		// from the list.
		if(m_CoinList.Count > 2)
		{
			Destroy(m_CoinList[0], 2.0f);
			m_CoinList.RemoveAt(0);
		}
	}

	private void ComputeCoinAppearIndexes()
	{
		// Integer Random.Range(1, 100) returns 1 to 99, so 19 in 99 runs get an early coin at
		// landing 3, 4 or 5.
		if(Random.Range(1, 100) < 20)
			CoinAppearIndexes.Add(Random.Range(3, 6));

		int range = 5;
		// Each of 100 steps adds two coins half the time, otherwise three (40%) or one (60%). Each
		// coin goes at 5 × (i + 1) plus 0 to 15. Example: i = 0 gives 5 to 20, so steps overlap
		// and duplicates can occur.
		for(int i = 0; i < 100; i++)
		{
			int mutiple = Random.Range(0, 100);
			int count = 0;
			if(mutiple < 50)
			    count = 2;
			else
			{
				mutiple = Random.Range(0, 100);
				if(mutiple < 40)
				    count = 3;
				else
					count = 1;
			}

			if(count > 0)
			    for(int j = 0; j < count; j++)
				CoinAppearIndexes.Add(range * (i + 1) + Random.Range(0, 16));
		}
	}

	public bool NeedAppearCoin()
	{
		bool yes = false;
		foreach(int index in CoinAppearIndexes)
		{
			if(LandCount == index)
			{
				yes = true;
				break;
			}
		}

		return yes;
	}

	public void AddCoin()
	{
		Score++;

		// Every SwitchSceneByScores points the weather advances. A pending HasTmpCoin is banked as
		// one coin and cleared.
		if(Score % ConfigManager.Instance.SwitchSceneByScores == 0)
		    GameManager.Instance.NextWeather();

		if(HasTmpCoin)
		{
			LocalDatalManager.Instance.AddCoin(1);
			UIManager.Instance.LayerCoin.UpdateCoin();
			HasTmpCoin = false;
		}

		//--new dialogue bubble check
		if(Score > DialogueBubble.Instance.LastBestScore)
		    DialogueBubble.Instance.ShowDialogue(DialogueBubble.DialogType.BreackRecord);
		if(Score != 0 && Score % DialogueBubble.Instance.EveryTipScore == 0)
			DialogueBubble.Instance.ShowDialogue(DialogueBubble.DialogType.ScoreCycle);

	}

	public void Reset()
	{
		LandCount = 0;
		Score = 0;
		CoinAppearIndexes.Clear();
		ComputeCoinAppearIndexes();

		ClearAllCoins();
	}

	private void ClearAllCoins()
	{
		foreach(GameObject coin in m_CoinList)
		{
			Destroy(coin);
		}
		m_CoinList.Clear();
	}
}
