/*
 * Sets up one land piece when it starts, and every piece is counted in ScoreManager.LandCount.
 * Unless its platform is the starting one, the piece takes the platform's LandScaleX, gets its own
 * red marker and may receive a coin. PosY gives its top edge for Ground.GetMinLandPosY.
 */
using UnityEngine;

public class Land : MonoBehaviour
{
	public GameObject Ground;
	public GameObject RedPoint;
	public bool HasCoin = false;

	private Transform m_Transform;

	private Transform MTransfrom {
		get {
			if (m_Transform == null) {
				m_Transform = transform;
			}
			return m_Transform;
		}
	}

	private SpriteRenderer m_SpriteRenderer;

	private SpriteRenderer MSpriteRenderer {
		get {
			if (m_SpriteRenderer == null) {
				m_SpriteRenderer = GetComponent<SpriteRenderer> ();
			}
			return m_SpriteRenderer;
		}
	}

	void Start ()
	{
		ScoreManager.Instance.LandCount++;

		if (Ground.GetComponent<Ground> ().IsBornPoint) {
			return;
		}

		AdjustScale ();

		CreateRedGo ();

		///add coins
		if (Ground.GetComponent<Ground> ().IsBornPoint) {
			return;
		}

		if (!ScoreManager.Instance.NeedAppearCoin ()) {
			return;
		}

		ScoreManager.Instance.CreateCoin (this.gameObject);
		HasCoin = true;
	}

	private void CreateRedGo ()
	{
		GameObject redPoint = Instantiate (RedPoint, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;

		redPoint.transform.parent = this.transform;

		// The marker is centered half its own height below the land's top, which is computed from
		// the land's sprite height.
		redPoint.transform.position = new Vector3 (transform.position.x, transform.position.y + GetComponent<SpriteRenderer> ()
		                                          .bounds.size.y - redPoint.GetComponent<SpriteRenderer> ().bounds.size.y * 0.5f, 0);
		// From here on, RedPoint refers to the spawned instance instead of the prefab. The child
		// LandTrigger gets the same instance so it can remove it on landing.
		RedPoint = redPoint;

		transform.FindChild("LandTrigger").GetComponent<LandTrigger>().RedPoint = RedPoint;

		//adjust RedPoint scale

		Vector3 redPointScale = redPoint.transform.localScale;
		redPointScale.x = redPointScale.x / transform.localScale.x;
	}

	private void AdjustScale ()
	{
		Vector3 scale = transform.localScale;
		scale.x = Ground.GetComponent<Ground> ().LandScaleX;
		transform.localScale = scale;
	}

	public float PosY {
		get {
			// The top edge is the position y plus the sprite bounds height times the local y
			// scale.
			return MTransfrom.position.y + MSpriteRenderer.bounds.size.y * MTransfrom.localScale.y;
		}
	}
}
