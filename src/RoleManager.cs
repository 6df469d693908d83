/*
 * Holds the role skin list and the spawned player. CreatePlayer instantiates the player prefab and
 * picks a skin, either from the saved role index or at random among unlocked roles when that index
 * is 0. It attaches the skin as a scaled child with PlayerAnim and caches the rigidbody, component
 * and transform for other scripts. Roll draws a gacha role, unlocks it and records whether it was
 * new.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleManager : MonoBehaviour 
{
	[System.Serializable]
	public struct CustomData
	{
		public GameObject Go;

		public int Weight;

		public string Name;
	}
	
	public GameObject PlayerPrefab;

	[HideInInspector]
	public Rigidbody2D PlayerRigidbody;

	[HideInInspector]
	public Player PlayerComponent;

	[HideInInspector]
	public Transform PlayerTransform;

	[HideInInspector]
	public GameObject Player;

	public List<CustomData> RoleList;

	public static RoleManager Instance = null;
	
	void Awake () 
	{
		if(Instance != null)
		{
			Debug.LogError("More than one RoleManager found in the scene");
			return;
		}
		
		Instance = this;
	}
	
	public void CreatePlayer()
	{
		int curRoleIndex = LocalDatalManager.Instance.RoleIndex;
		
		int roleToCreateIndex;
		// Index 0 means random. Only unlocked entries from 1 up are candidates, so at least one of
		// them must be unlocked for the ownList pick to succeed.
		if (curRoleIndex == 0)
		{
			//random
			List<int> ownList = new List<int>();
			int index = 0;
			Debug.Log(GetOwnRoleCount());
			foreach(CustomData role in RoleList)
			{
				if (index > 0 && LocalDatalManager.Instance.IsRoleUnlock(index))
				{
					ownList.Add(index);
				}
				index++;
			}
			
			roleToCreateIndex = ownList[Random.Range(0, ownList.Count)];
		}
		else
		{
			//manual
			roleToCreateIndex = curRoleIndex;
		}
		
		Player = Instantiate(PlayerPrefab, new Vector3(0, -1.4f, 0), Quaternion.identity) as GameObject;
		Player.transform.parent = MapGenerator.Instance.MoveContainer.transform;
		
		PlayerRigidbody = Player.GetComponent<Rigidbody2D>();
		PlayerComponent = Player.GetComponent<Player>();
		PlayerTransform = Player.transform;
		
		// The skin sits at local (0, -0.228) and scale 0.42. Its Animator becomes Player.Anim,
		// which all of Player's animation calls use.
		GameObject skinPlayer = Instantiate(RoleList[roleToCreateIndex].Go, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		skinPlayer.transform.parent = Player.transform;
		skinPlayer.transform.localScale = new Vector3(0.42f, 0.42f, 0.42f);
		skinPlayer.transform.localPosition = new Vector3(0, -0.228f, 0);

		skinPlayer.AddComponent<PlayerAnim>();

		Player.GetComponent<Player>().Anim = skinPlayer.GetComponent<Animator>();
	}

	/// <summary>
	/// get the weighted rand role index 
	/// </summary>
	/// <returns>The index of the rolled role.</returns>
	public int Roll()
	{
		List<int> randomList = new List<int>();
		int index = 0;

		Debug.Log("OwnRoleCount is "+GetOwnRoleCount());
		int rand;
		int ownRoleCount = GetOwnRoleCount();
		// With exactly one owned role, the result comes from the configured first-gacha list
		// instead of the weighted pool, and it is unlocked at once.
		if (ownRoleCount == 1)
		{
			rand = ConfigManager.Instance.FirstGachaRangeList[Random.Range(0, ConfigManager.Instance.FirstGachaRangeList.Length)];
			GameManager.Instance.IsNewRoleInGacha = !LocalDatalManager.Instance.IsRoleUnlock(rand);
			LocalDatalManager.Instance.UnlockRole(rand);
			return rand;
		}

		// Owned roles get weight 0 unless more than ten roles are owned, so they drop out of the
		// pool. Example: indices 2 and 3 with weights 3 and 1, index 3 owned, count 5: the pool is
		// [2, 2, 2] and 3 cannot come up.
		int rollAddWeight = 0;
		if (ownRoleCount > 10)
		{
			rollAddWeight = ConfigManager.Instance.RollAddWeight;
		}


		foreach(CustomData role in RoleList)
		{
			// Entries 0 and 1 are never added to the pool. Each remaining index appears weight
			// times: role.Weight, or rollAddWeight when that role is already owned.
			if(index > 1)
			{
				int weight = role.Weight;
				if (LocalDatalManager.Instance.IsRoleUnlock(index))
				{
					weight = rollAddWeight;
				}
				
				for (int i = 0; i < weight; i++)
				{
					randomList.Add(index);
				}
			}
			
			index++;
			
		}
		
		//random
		rand = randomList[Random.Range(0, randomList.Count)];
		
		Debug.Log("randomvalue is "+rand+"======"+ randomList.Count);

		// Newness is read before unlocking, because afterwards the role would always report as
		// unlocked.
		GameManager.Instance.IsNewRoleInGacha = !LocalDatalManager.Instance.IsRoleUnlock(rand);

		//unlock
		LocalDatalManager.Instance.UnlockRole(rand);

		return rand;
	}

	public void ChangePlayerTo(int curRoleIndex)
	{
		LocalDatalManager.Instance.RoleIndex = curRoleIndex;
	}

	/// <summary>
	/// Tests IsRoleUnlock for index + 1, so it counts unlocks at positions 1 through
	/// RoleList.Count.
	/// </summary>
	public int GetOwnRoleCount()
	{
		int count = 0;
		int index = 0;
		foreach(CustomData role in RoleList)
		{
			if (LocalDatalManager.Instance.IsRoleUnlock(index+1))
			{
				count++;
			}
			
			index++;
			
		}
		return count;
	}

	public bool IsDead()
	{
		return Player.GetComponent<Player>().IsDead;
	}

	public void SetDead()
	{
		Player.GetComponent<Player>().IsDead = true;
	}

	public void PlayDeadEffect()
	{
		Player.GetComponent<Player>().PlayDeadEffect();
	}
}
