/*
 * Draws the block in the editor as a red wire box, width wide and as tall as the main camera's
 * orthographic view.
 */
using UnityEngine;

public class HESceneryBlock : MonoBehaviour
{
	public float width = 8.8f;
	
	void OnDrawGizmos()
	{
		Vector3 size = new Vector3();
		size.x = width;
		size.y = 2f * Camera.main.orthographicSize;
		size.z = 1f;
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, size);
	}
}
