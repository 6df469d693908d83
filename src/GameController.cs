/*
 * Builds the stage and moves a round through GameManager.GameStatus. GameOver marks the player
 * dead, records the score and the games count, and swaps PanelGameOn for PanelGameOver.
 * ReStartGame tears the stage down and rebuilds it. It then either returns to the home panel or
 * starts a new round, whose status becomes GameOn 0.4 s later through DelayBeginGame.
 */
using UnityEngine;

// Builds the stage (spawn point, player, first ground) and runs a round's start, end and restart.
public class GameController : MonoBehaviour
{
	public static GameController Instance = null;

	public GameObject Block;

	[HideInInspector]
	public GameObject DeadAnimGo;

	void Awake ()
	{
		if(Instance != null)
		{
			Debug.LogError("More than one GameController found in the scene");
			return;
		}

		Instance = this;
	}

	void Start ()
	{
		CreateStage();
	}

	private void CreateStage()
	{
		// CreateNewGround measures from the spawn point, so it must come first.
		MapGenerator.Instance.CreateBornPoint();
		RoleManager.Instance.CreatePlayer();
		MapGenerator.Instance.CreateNewGround();
	}

	public void StartGame()
	{
		DialogueBubble.Instance.ShowDialogue(DialogueBubble.DialogType.GameStart);
	}

	public void GameOver()
	{
		// The IsDead check lets GameOver act once per round. A second call, such as one from
		// another collision in the same round, returns at once.
		if(RoleManager.Instance.IsDead())
			return;

		RoleManager.Instance.SetDead();
		RoleManager.Instance.PlayDeadEffect();
		DeadAnimGo = Instantiate(RoleManager.Instance.PlayerComponent.DeadAnimPrefab, RoleManager.Instance.PlayerTransform.position, Quaternion.identity) as GameObject;

		GameManager.Instance.GameStatus = GameManager.GameStatusType.GameOver;

		// BestScore sets OverBest, which PanelGameOver.Show reads.
		LocalDatalManager.Instance.BestScore = ScoreManager.Instance.Score;
		LocalDatalManager.Instance.GamesNum++;
		// The achievement check receives the count already incremented. For example, the fifth
		// finished game passes 5.
		AchievementsManager.Instance.TriggerByType("typeGamesList", LocalDatalManager.Instance.GamesNum);

		UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn>().Hide();
		UIManager.Instance.PanelGameOver.GetComponent<PanelGameOver>().Show();
	}

	public void ReStartGame(bool needLoadHomeUI)
	{
		GameManager.Instance.ResetData(needLoadHomeUI);

		// The old player is destroyed before CreateStage calls CreatePlayer again. DeadAnimGo is
		// set only by GameOver, and a destroyed Unity object compares equal to null, which the
		// check below relies on.
		Destroy(RoleManager.Instance.Player);
		if(DeadAnimGo != null)
			Destroy(DeadAnimGo);
		MapGenerator.Instance.ClearAllGround();
		UIManager.Instance.PanelGameOver.GetComponent<PanelGameOver>().Hide();

		CreateStage();

		if(GameManager.Instance.NeedLoadHomeUI)
		{
			GameManager.Instance.GameStatus = GameManager.GameStatusType.GameHome;
			UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().Show();
			UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn>().Hide();
		}
		else
		{
			UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn>().Show();
			StartGame();
			// The status is left unchanged for 0.4 s while the start dialogue shows. After that,
			// DelayBeginGame sets it to GameOn.
			Invoke("DelayBeginGame", 0.4f);
		}
	}

	void DelayBeginGame()
	{
		GameManager.Instance.GameStatus = GameManager.GameStatusType.GameOn;
	}
}
