/*
 * Scrolls its child blocks left by speed × speedFactor × deltaTime on each UpdateBlocks call. When
 * isInfinite is set, any block whose right edge has passed the camera's left edge is moved so its
 * left edge meets the current rightmost right edge. Start records the blocks' local positions, and
 * Restart puts them back there and reactivates them.
 */
using UnityEngine;

// A row of HESceneryBlock children scrolled left; an infinite layer moves a block that has left
// the screen to the right end of the row.
public class HESceneryLayer : MonoBehaviour
{
	public bool isInfinite = true;

	public float speedFactor = 1f;

	private HESceneryBlock[] m_Blocks;

	private Vector3[] m_StartPositions;

	void Start ()
	{
		m_Blocks = GetComponentsInChildren<HESceneryBlock>();
		m_StartPositions = new Vector3[m_Blocks.Length];
		for(int i = 0; i < m_Blocks.Length; i++)
			m_StartPositions[i] = m_Blocks[i].transform.localPosition;
	}

	public void UpdateBlocks(float speed)
	{
		float dx = speed * speedFactor * Time.deltaTime;
		foreach(HESceneryBlock block in m_Blocks)
		{
			Vector3 pos = block.transform.position;
			pos.x -= dx;
			block.transform.position = pos;
		}

		if(!isInfinite)
			return;

		float leftEdge = Camera.main.ViewportToWorldPoint(Vector3.zero).x;
		foreach(HESceneryBlock block in m_Blocks)
		{
			// Example: a block 8.8 wide centred at x -7.5 has its right edge at -3.1. With the
			// camera's left edge at about -2.81 (5.625 units of width), that block is moved.
			if(block.transform.position.x + block.width * 0.5f >= leftEdge)
				continue;

			// The rightmost edge is measured again for each moved block. This way a block moved
			// earlier in the same pass counts as the new end of the row.
			float rightEnd = float.MinValue;
			foreach(HESceneryBlock other in m_Blocks)
				rightEnd = Mathf.Max(rightEnd, other.transform.position.x + other.width * 0.5f);

			Vector3 pos = block.transform.position;
			pos.x = rightEnd + block.width * 0.5f;
			block.transform.position = pos;
		}
	}

	public void Restart()
	{
		for(int i = 0; i < m_Blocks.Length; i++)
		{
			m_Blocks[i].transform.localPosition = m_StartPositions[i];
			m_Blocks[i].gameObject.SetActive(true);
		}
	}

	public void DisableNextLayer()
	{
		// Index 0 stays active. Restart turns the others back on.
		for(int i = 1; i < m_Blocks.Length; i++)
			m_Blocks[i].gameObject.SetActive(false);
	}
}
