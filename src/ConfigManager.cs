/*
 * Holds the game's tuning numbers and fixed identifiers in one scene object reachable through the
 * static Instance, and on Awake builds a table of achievement groups for other code to read.
 * AchievementsHT maps three group keys, "typeGamesList", "typePointsList" and
 * "typeCharactorsList", to lists of small tables made by GetAchievementsHT. Each of those tables
 * holds an "Identifier" string and a "DestNum" string. Instance is assigned only after the whole
 * table is built, so code that reaches it through Instance finds it filled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConfigManager : MonoBehaviour
{

	public static ConfigManager Instance = null;
	public int[] FirstGachaRangeList;
	
	/// <summary>
	/// Filled in Awake and null before then; a second ConfigManager returns early and never fills
	/// its own.
	/// </summary>
	[HideInInspector] public Hashtable AchievementsHT;

	private string m_AppIOSDownLoadUrl = "https://play.google.com/store/apps/details?id=com.beltedor.JumpingHero";
	public string AppIOSDownLoadUrl{
		get{
			return m_AppIOSDownLoadUrl;
		}
	}

	private string m_AppMiniDownLoadUrl = "https://play.google.com/store/apps/developer?id=Happy+Elements+Mini";
	public string AppMiniDownLoadUrl{
		get{
			return m_AppMiniDownLoadUrl;
		}
	}

	private string m_RankId = "CgkIneay1t8BEAIQAQ";
	public string RankId{
		get{
			return m_RankId;
		}
	}
		
	private string m_APPID = "com.beltedor.JumpingHero";
	public string APPID{
		get{
			return m_APPID;
		}
	}

	public int SwitchSceneByScores = 10;



	public int MovieAddCoin = 20;
	public int AdInterstitialScore = 1;
	public int AdInterstitialRate = 75;
	public int AdInterstitialInterval = 3;

	public int RollAddWeight = 10;
	public int RollCost = 100;

	/// <summary>
	/// These bounds are inclusive, because GameManager.AcceptGift passes max + 1 to the integer
	/// Random.Range. The first gift of a gift day gives 60 to 120 coins and later gifts give 110 to
	/// 120.
	/// </summary>
	public int GiftFirstMin = 60;
	public int GiftFirstMax = 120;

	public int GiftMin = 110;
	public int GiftMax = 120;

	public int CustomPhotoMax = 20;

	void Awake ()
	{
		// A second ConfigManager logs an error and stops here, so Instance stays on the first one.
		if (Instance != null) {
			Debug.LogError ("More than one ConfigManager found in the scene");
			return;
		}

		AchievementsHT = new Hashtable ();

		List<Hashtable> gamesList = new List<Hashtable> ();
		gamesList.Add (GetAchievementsHT ("gapjump.achieve007", "CgkIneay1t8BEAIQCA", "50"));
		gamesList.Add (GetAchievementsHT ("gapjump.achieve008", "CgkIneay1t8BEAIQCQ", "100"));
		gamesList.Add (GetAchievementsHT ("gapjump.achieve009", "CgkIneay1t8BEAIQCg", "200"));
		gamesList.Add (GetAchievementsHT ("gapjump.achieve010", "CgkIneay1t8BEAIQCw", "500"));
		gamesList.Add (GetAchievementsHT ("gapjump.achieve011", "CgkIneay1t8BEAIQDA", "1000"));
		AchievementsHT.Add ("typeGamesList", gamesList);

		List<Hashtable> checkPointList = new List<Hashtable> ();
		checkPointList.Add (GetAchievementsHT ("gapjump.achieve001", "CgkIneay1t8BEAIQAg", "20"));
		checkPointList.Add (GetAchievementsHT ("gapjump.achieve002", "CgkIneay1t8BEAIQAw", "30"));
		checkPointList.Add (GetAchievementsHT ("gapjump.achieve003", "CgkIneay1t8BEAIQBA", "50"));
		checkPointList.Add (GetAchievementsHT ("gapjump.achieve004", "CgkIneay1t8BEAIQBQ", "80"));
		checkPointList.Add (GetAchievementsHT ("gapjump.achieve005", "CgkIneay1t8BEAIQBg", "120"));
		checkPointList.Add (GetAchievementsHT ("gapjump.achieve006", "CgkIneay1t8BEAIQBw", "200"));
		AchievementsHT.Add ("typePointsList", checkPointList);



		List<Hashtable> charactorsList = new List<Hashtable> ();
		charactorsList.Add (GetAchievementsHT ("gapjump.achieve012", "CgkIneay1t8BEAIQDQ", "10"));
		charactorsList.Add (GetAchievementsHT ("gapjump.achieve013", "CgkIneay1t8BEAIQDg", "30"));
		charactorsList.Add (GetAchievementsHT ("gapjump.achieve014", "CgkIneay1t8BEAIQDw", "80"));

		AchievementsHT.Add ("typeCharactorsList", charactorsList);

		Instance = this;
	}

	/// <summary>
	/// Builds one achievement entry with two keys: "Identifier" holds the second argument and
	/// "DestNum" holds the third, still as a string. Readers must parse DestNum before comparing it
	/// with a number.
	/// </summary>
	private Hashtable GetAchievementsHT (string IOSIdentifier, string AndroidIdentifier, string DestNum)
	{
		Hashtable achievementsHT = new Hashtable ();

		achievementsHT.Add ("Identifier", AndroidIdentifier);
		achievementsHT.Add ("DestNum", DestNum);

		return achievementsHT;
	}
}
