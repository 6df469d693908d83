/*
 * Describes one platform: its type, its Land pieces, its edge markers, and the flags LandTrigger
 * uses so each platform spawns the next one only once. Except on the starting platform, Start
 * picks a horizontal land scale from the current score. It then places the platform at a random x
 * after MapGenerator.LastGround.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ground : MonoBehaviour
{
	public GroundType type;

	public List<Land> Lands;

	public int weight;

	public bool IsBornPoint;

	public Transform Left;
	public Transform Right;

	public GameObject Smoke;

	public bool HasCreatedNewGround = false;

	//to create coin
	public bool Triggered = false;

	public float HorizonAdjustLen = 0f;

	[HideInInspector] public float LandScaleX = 1f;

	void Start ()
	{
		if (!IsBornPoint) {
			ComputeLandScale ();
		}

		switch (type) {
		case GroundType.Normal:
			{
				break;
			}
		case GroundType.Balance:
			{
				break;
			}
		}

		if (!IsBornPoint) {
			AdjustPosition ();
		}
	}

	public void AdjustPosition ()
	{

		if (IsBornPoint) {
			return;
		}

		float leftLimit;
		float rightLimit;

		GameObject lastGroundGo = MapGenerator.Instance.LastGround;	

		// Positions are worked in hundredths of a unit and scaled back by 0.01. An
		// orthographicSize of 5 with aspect 0.5625 gives a screen width of 562.5.
		float screenWidth = Camera.main.orthographicSize * 2 * 100 * Camera.main.aspect;

		// The new platform's left edge falls at least 70 hundredths (0.7 units) right of the
		// previous platform's right edge. Its right edge falls at most one screen width past that
		// platform's left edge.
		leftLimit = lastGroundGo.transform.GetComponent<Ground> ().Right.position.x * 100 + transform.position.x * 100
		- Left.position.x * 100 + 70;

		rightLimit = lastGroundGo.transform.GetComponent<Ground> ().Left.position.x * 100 + screenWidth - (Right.position.x - transform.position.x) * 100;

		float randomValue = UnityEngine.Random.Range (leftLimit, rightLimit) * 0.01f;

		// When it follows the starting platform, the new one sits 0.8 units lower.
		if (MapGenerator.Instance.LastGround.GetComponent<Ground> ().IsBornPoint) {
			transform.position = new Vector3 (randomValue, MapGenerator.Instance.BronAppearPosY - 0.8f + HorizonAdjustLen, 0);
		} else {
			transform.position = new Vector3 (randomValue, MapGenerator.Instance.BronAppearPosY + HorizonAdjustLen, 0);
		}

	}

	private void ComputeLandScale ()
	{
		float value = 1;
		switch (type) {
		case GroundType.Normal:
			{
				// The integer Random.Range excludes its maximum, so Normal scales run 0.6 to 0.8
				// below score 6, 0.4 to 0.8 below 35, and 0.3 to 0.5 after that. Balance scales
				// run 0.8 to 1.4.
				if (ScoreManager.Instance.Score < 6) {
					value = UnityEngine.Random.Range (6, 9) * 0.1f;
				} else if (ScoreManager.Instance.Score < 35) {
					value = UnityEngine.Random.Range (4, 9) * 0.1f;
				} else {
					value = UnityEngine.Random.Range (3, 6) * 0.1f;
				}

				break;
			}
		case GroundType.Balance:
			{
				value = UnityEngine.Random.Range (8, 15) * 0.1f;
				break;
			}
		}

		LandScaleX = value;
	}

	public float GetMinLandPosY ()
	{
		List<float> landPosYs = new List<float> ();

		foreach (Land land in Lands) {
			landPosYs.Add (land.PosY);
		}

		return Mathf.Min (landPosYs.ToArray ());
	}
}
