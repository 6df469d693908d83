/*
 * Keeps ParticleTrail on the player's position each frame once RoleManager has spawned a player.
 * Emitter drops a fading, shrinking copy of role 0's skin at the player's position and rotation.
 */
using UnityEngine;

public class TrailManager : MonoBehaviour 
{
	public static TrailManager Instance = null;

	public Transform ParticleTrail;
	
	private float m_Interval;

	private float Interval = 0.75f;

	void Awake () 
	{
		if(Instance != null)
		{
			Debug.LogError("More than one TrailManager found in the scene");
			return;
		}
		
		Instance = this;
	}

	void Start ()
	{
		m_Interval = Interval;
	}

	void Update () 
	{
		//Particle Emitter
		if(RoleManager.Instance.Player == null)
			return;

		ParticleTrail.position = RoleManager.Instance.PlayerTransform.position;
		if(GameManager.Instance.GameStatus != GameManager.GameStatusType.GameOn)
			return;

		if(!RoleManager.Instance.PlayerComponent.IsJumping)
		   	return;
	}



	private void Emitter()
	{
		Transform trans = RoleManager.Instance.PlayerTransform;
		Vector3 pos = trans.position;
		
		//Particle Emitter
		GameObject obj = Instantiate(RoleManager.Instance.RoleList[0].Go, pos, trans.rotation) as GameObject;
		obj.transform.parent = MapGenerator.Instance.MoveContainer.transform;
		// Half scale and sorting order -1 draw the copy smaller and behind sprites at order 0. It
		// fades in 0.85 s and is destroyed after 1.5 s.
		obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		obj.GetComponent<SpriteRenderer>().sortingOrder = -1;
		
		iTween.FadeTo(obj, iTween.Hash("alpha", 0, "time", 0.85f));
		iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 0.2f), "time", 1.85f));
		Destroy(obj, 1.5f);
	}
}
