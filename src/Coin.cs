using UnityEngine;

// On the CoinPrefab. Touching it with the Player tag banks the coin on the next landing
// (ScoreManager.AddCoin). ScoreManager keeps the coin in its list and destroys it later, so the
// coin only hides itself here.
public class Coin : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag != "Player")
			return;

		ScoreManager.Instance.HasTmpCoin = true;
		AudioManager.Instance.PlayEffect(RoleManager.Instance.Player.GetComponent<Player>().GoldEffect);
		gameObject.SetActive(false);
	}
}
