using UnityEngine;

// Swings a ground back and forth along one axis about where Ground.AdjustPosition placed it.
public class MoveController : MonoBehaviour
{
	public enum MoveType
	{
		None,
		Horizontal,
		Vertical
	}

	public MoveType moveType = MoveType.None;

	public bool CanStop = true;

	// Radians of the swing per second, and the largest offset from the origin.
	public float Speed = 2f;

	public float Range = 0.5f;

	private bool m_HasOrigin = false;

	private Vector3 m_Origin;

	private float m_Time = 0;

	void Update ()
	{
		if(moveType == MoveType.None)
			return;

		// Taken on the first Update, after Ground.Start has placed the ground.
		if(!m_HasOrigin)
		{
			m_Origin = transform.localPosition;
			m_HasOrigin = true;
		}

		m_Time += Time.deltaTime;
		float offset = Mathf.Sin(m_Time * Speed) * Range;
		Vector3 pos = m_Origin;
		if(moveType == MoveType.Horizontal)
			pos.x += offset;
		else
			pos.y += offset;
		transform.localPosition = pos;
	}

	public void Stop()
	{
		if(CanStop)
			moveType = MoveType.None;
	}
}
