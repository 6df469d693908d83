/*
 * Moves every child HESceneryLayer at one shared scroll speed. Start collects the layers. Each
 * Update adds speed times frame time to TotalDistance and passes the speed to each layer. Restart
 * zeroes the distance and resets the layers, and it relies on Start having already filled scenery.
 */
using UnityEngine;

public class HELevelManager : MonoBehaviour
{
	private float totalDistance;
	HESceneryLayer[] scenery;	
	private float worldScrollSpeed = 1f;
	
	public float WorldSpeed
	{
		get
		{
			return worldScrollSpeed;
		}
		set
		{
			worldScrollSpeed = value;
		}
	}
	
	public float TotalDistance
	{
		get
		{
			return totalDistance;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		scenery = GetComponentsInChildren<HESceneryLayer>();
	}
	
	public void Restart()
	{
		totalDistance = 0f;
		
		//Restart all the layers
		foreach(HESceneryLayer layer in scenery)
		{
			layer.Restart();
		}
		
		//Disable the next block if the layer isn't infinite
		foreach(HESceneryLayer layer in scenery)
		{
			if(!layer.isInfinite)
			{
				layer.DisableNextLayer();
			}
		}
	}
	
	void Update ()
	{
		float scrollSpeed = this.worldScrollSpeed;
		totalDistance += scrollSpeed * Time.deltaTime;
		
		foreach(HESceneryLayer layer in scenery)
		{
			layer.UpdateBlocks(scrollSpeed);
		}
	}
}
