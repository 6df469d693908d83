/*
 * Singleton holding one set of cloud, mountain, glow and sky sprites per weather. Skin indexes
 * ResList with GameManager's WeatherIndex.
 */
using UnityEngine;

public class WeatherResManager : MonoBehaviour 
{
	[System.Serializable]
	public struct CustomData
	{
		public Sprite Cloud;
		
		public Sprite Mountain;

		public Sprite Glow;

		public Sprite Sky;
	}

	public static WeatherResManager Instance = null;

	public CustomData[] ResList;

	void Awake () 
	{
		// A duplicate only logs an error, and Instance keeps the first manager.
		if(Instance != null)
		{
			Debug.LogError("More than one WeatherResManager found in the scene");
			return;
		}
		
		Instance = this;
	}

	void Start () 
	{
	
	}
}
