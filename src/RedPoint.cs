/*
 * Makes a one-shot pickup. When an object tagged Player enters the trigger, it shows the perfect
 * banner, adds one to the score and spawns a glow and a score label under MoveContainer. It then
 * plays the score sound and destroys itself. KillSelf instead plays the Dead animation and removes
 * the object after a second.
 */
using UnityEngine;

public class RedPoint : MonoBehaviour 
{
	public GameObject Glow;

	public GameObject Score;

	private bool m_Triggered = false;

	private bool m_IsDead = false;

	void Start () 
	{
	
	}

	public void KillSelf()
	{
		// The two flags make the trigger and KillSelf exclude each other, and they stop either one
		// from repeating while the delayed destroy is pending.
		if(m_Triggered || m_IsDead)
			return;

		GetComponent<Animator>().SetBool("Dead", true);
		m_IsDead = true;
		Destroy(gameObject, 1.0f);
	}

	//Point is trigger
	void OnTriggerEnter2D(Collider2D other)
	{
		if(m_Triggered || m_IsDead)
			return;
		
		GameObject otherObj = other.gameObject;
		if(otherObj.tag != "Player")
			return;
		
		m_Triggered = true;
		
		UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn>().ShowPerfect();
		ScoreManager.Instance.Score += 1;
		UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn>().UpdateScore();
		
		GameObject objGlow = Instantiate(Glow, transform.position, Quaternion.identity) as GameObject;
		objGlow.transform.parent = MapGenerator.Instance.MoveContainer.transform;
		
		// The glow grows to 0.65 over 1.1 s while it fades out in 0.85 s, and it is destroyed
		// after 3 s.
		iTween.ScaleTo(objGlow, iTween.Hash("scale", new Vector3(0.65f, 0.65f, 0.65f), "time", 1.1f));
		iTween.FadeTo(objGlow, iTween.Hash("alpha", 0, "time", 0.85f));
		
		Destroy(objGlow, 3.0f);
		
		//Score animation
		GameObject objScore = Instantiate(Score, transform.position, Quaternion.identity) as GameObject;
		Vector3 pos = objScore.transform.position;
		pos.y += 0.85f;
		objScore.transform.position = pos;
		objScore.transform.parent = MapGenerator.Instance.MoveContainer.transform;
		
		// Starting from zero scale, the label pops up to 0.65 with an overshooting ease. It fades
		// in over 0.15 s and fades out after a 1.55 s delay.
		objScore.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		iTween.ScaleTo(objScore, iTween.Hash("scale", new Vector3(0.65f, 0.65f, 0.65f), "time", 0.25f, "EaseType", iTween.EaseType.easeInOutBack));
		iTween.FadeTo(objScore, iTween.Hash("alpha", 1, "time", 0.15f));
		iTween.FadeTo(objScore, iTween.Hash("delay", 1.55f, "alpha", 0, "time", 0.15f));
		Destroy(objScore, 3.0f);
		
		AudioManager.Instance.PlayEffect(RoleManager.Instance.Player.GetComponent<Player>().ScoreEffect);
		
		Destroy(gameObject, 0.1f);
	}
}
