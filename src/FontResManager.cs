/*
 * Stores an inspector-set list of paired day and night sprites in a scene-wide object reachable
 * through Instance.
 */
using System;
using UnityEngine;

public class FontResManager : MonoBehaviour
{
	public static FontResManager Instance = null;

	[Serializable]
	public struct CustomData
	{
		public Sprite Day;
		public Sprite Night;
	}

	public CustomData[] ResList;

	void Awake ()
	{
		if (Instance != null) {
			Debug.LogError ("More than one FontResManager found in the scene");
			return;
		}

		Instance = this;
	}

	void Start ()
	{

	}
}
