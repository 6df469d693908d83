using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Reports the achievements of ConfigManager.AchievementsHT that a count has reached.
public class AchievementsManager : MonoBehaviour
{
	public static AchievementsManager Instance = null;

	void Awake ()
	{
		if(Instance != null)
		{
			Debug.LogError("More than one AchievementsManager found in the scene");
			return;
		}

		Instance = this;
	}

	public void TriggerByType(string type, int num)
	{
		List<Hashtable> list = ConfigManager.Instance.AchievementsHT[type] as List<Hashtable>;
		if(list == null)
			return;

		foreach(Hashtable entry in list)
		{
			// DestNum is stored as a string.
			if(num < int.Parse(entry["DestNum"] as string))
				continue;

			string identifier = entry["Identifier"] as string;
			Social.ReportProgress(identifier, 100, success => {});
		}
	}
}
