/*
 * Sets the mountain level manager's scroll speed to 4, or to 0 to stop it.
 */
using UnityEngine;

public class WeatherControl : MonoBehaviour 
{
	public HELevelManager MountainHM;

	public void MoveMountain()
	{
		MountainHM.WorldSpeed = 4;
	}

	public void StopMoutain()
	{
		MountainHM.WorldSpeed = 0;
	}
}
