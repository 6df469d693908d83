/*
 * Reacts to the player touching a land piece. Entering the trigger marks the platform as
 * triggered, plays the landing effect and animation, and records the current land. Update then
 * waits for the player to come to rest on a triggered platform before spawning the next one.
 * Ground.Triggered and Ground.HasCreatedNewGround gate that step, so each platform produces one
 * new platform.
 */
using UnityEngine;

public class LandTrigger : MonoBehaviour
{
	public GameObject RedPoint;
	public Ground Ground;

	private GameObject m_Land;
	private float m_GroundLeft;

	private float scaleX;
	private float spriteLenX;

	void Awake ()
	{
		Debug.Log (name);
		m_Land = transform.parent.gameObject;
		scaleX = m_Land.transform.localScale.x;
		spriteLenX = m_Land.GetComponent<SpriteRenderer> ().bounds.size.x;
		m_GroundLeft = m_Land.transform.localPosition.x - 0.5f * scaleX * spriteLenX;
	}

	void Update ()
	{
		if (GameManager.Instance.GameStatus != GameManager.GameStatusType.GameOn) {
			return;
		}

		if (Ground.IsBornPoint) {
			return;
		}

		if (Ground.Triggered == false || Ground.HasCreatedNewGround == true) {
			return;
		}

		///this if logic is to make sure the blockmedal's velocity has changed to zero.
		if ((RoleManager.Instance.PlayerRigidbody.velocity - m_Land.GetComponent<Rigidbody2D> ()
		    .velocity).magnitude < 0.1f) {

			// Clearing Triggered and setting HasCreatedNewGround before the spawning calls stops
			// later frames from repeating them.
			Ground.Triggered = false;

			if (Ground.GetComponent<MoveController>() !=null) {
				Ground.GetComponent<MoveController> ().Stop ();
			}


			Ground.HasCreatedNewGround = true;

			ScoreManager.Instance.AddCoin ();

			MapGenerator.Instance.CreateNewGround ();

			UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn> ().UpdateScore ();

			// A Rescue line needs both flags: the player jumped and also landed beyond the land's
			// left edge. Both flags are cleared after every settled landing.
			if (DialogueBubble.Instance.IsLandTriggered && DialogueBubble.Instance.HasJumped) {
				DialogueBubble.Instance.ShowDialogue (DialogueBubble.DialogType.Rescue);
			}
			DialogueBubble.Instance.IsLandTriggered = false;
			DialogueBubble.Instance.HasJumped = false;

		}
	}

	void OnTriggerStay2D (Collider2D other)
	{
		GameObject otherObj = other.gameObject;
		if (otherObj.tag != "Player") {
			return;
		}

		RoleManager.Instance.Player.GetComponent<Player> ().IsJumping = false;
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		GameObject otherObj = other.gameObject;
		if (otherObj.tag != "Player") {
			return;
		}

		// Only the first entry on a non-starting platform fades the tutorial tip and removes the
		// red marker. Later entries, while Triggered is set, skip this.
		if (Ground.IsBornPoint == false && Ground.Triggered == false) {
			//fade out tip
			UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn> ().LabelTutTips.CrossFadeAlpha (0, 0, false);
			if (RedPoint != null) {
				RedPoint.GetComponent<RedPoint> ().KillSelf ();
			}
		}

		AudioManager.Instance.PlayEffect (RoleManager.Instance.Player.GetComponent<Player> ().LandEffect, false);

		if (!Ground.Triggered) {
			Ground.Triggered = true;
			RoleManager.Instance.Player.GetComponent<Player> ().PlayLandAnim (Ground.IsBornPoint);
		}

		///to show the dialoge if conditions is met
		if (Ground.IsBornPoint == false) {
			// The land's left edge is its center minus half the sprite width times the x scale. A
			// sprite 1.2 wide at scale 0.5 puts the edge 0.3 left of center.
			if (other.transform.position.x < m_Land.transform.position.x - m_Land.GetComponent<SpriteRenderer> ().sprite.bounds.size.x
			    * m_Land.transform.localScale.x / 2f) {

				DialogueBubble.Instance.IsLandTriggered = true;
			}
		}


		MapGenerator.Instance.CurrentLand = m_Land.gameObject;
		RoleManager.Instance.Player.GetComponent<Player> ().StandUp ();

		// The held-force state resets only when the mouse button is not held at the moment of
		// landing.
		if (!Input.GetMouseButton (0)) {
			RoleManager.Instance.Player.GetComponent<Player> ().ResetForceBlock ();
		}
	}
}
