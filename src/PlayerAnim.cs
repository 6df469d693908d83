/*
 * Animation helper added to the spawned skin. LandComplete switches the player's Animator from
 * Land back to Idle. PrepareMin stores a normalized time from which PrepareMax replays
 * Player_Prepare. DestroyAdmin removes the object.
 */
using UnityEngine;

public class PlayerAnim : MonoBehaviour 
{
	private float m_BeginTime;

	public void LandComplete()
	{
		RoleManager.Instance.Player.GetComponent<Player>().Anim.SetBool("Land", false);
		RoleManager.Instance.Player.GetComponent<Player>().PlayIdleAnim();
	}

	public void PrepareMin(float beginTime)
	{
		m_BeginTime = beginTime;
	}

	public void PrepareMax()
	{
	 	GetComponent<Animator>().Play("Player_Prepare", -1, m_BeginTime);
	}

	public void DestroyAdmin()
	{
		Destroy(gameObject);
	}

}
