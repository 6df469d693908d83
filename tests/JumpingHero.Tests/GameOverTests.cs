/*
 * Checks the end of a round and what follows: the fall and game-over panel, the saved best, the
 * restart buttons, going home and quitting by Escape, the order of the main action and the arc
 * around it, the dead bubble and achievements. Most tests reach the panel with PlayToFall. They
 * then count calls to ads, leaderboard, screenshot and achievement services by their lines in the
 * engine log. AssertRound and AssertHome hold the state expected right after a restart and after
 * going home.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class GameOverTests : GameTest
{
	/// <summary>
	/// Counts matching log lines, so calls from earlier rounds of the same test add up, as the
	/// restart test's counts of 2 show.
	/// </summary>
	static int Count(string text)
	{
		return Engine.Log.Count(l => l.Contains(text));
	}

	static void AssertRound()
	{
		Assert.Equal(GameManager.GameStatusType.GameOn, GameManager.Instance.GameStatus);
		Assert.True(UIManager.Instance.PanelGameOn.activeInHierarchy);
		Assert.False(UIManager.Instance.PanelGameOver.activeInHierarchy);
		Assert.Equal(0, ScoreManager.Instance.Score);
		Assert.False(RoleManager.Instance.IsDead());
		// The player stands on the starting ground, with y between -3 and -2.
		Assert.InRange(RoleManager.Instance.PlayerTransform.position.y, -3f, -2f);
		Assert.True(GameController.Instance.DeadAnimGo == null);
	}

	static void AssertHome()
	{
		Assert.Equal(GameManager.GameStatusType.GameHome, GameManager.Instance.GameStatus);
		Assert.True(UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().IsShowing);
		Assert.NotNull(Active("BtnStart"));
		Assert.False(UIManager.Instance.PanelGameOn.activeInHierarchy);
		Assert.False(UIManager.Instance.PanelGameOver.activeInHierarchy);
		Assert.False(RoleManager.Instance.IsDead());
		// The last banner call must be a hide: home shows no banner, whereas a restarted round
		// ends on a show.
		Assert.EndsWith("Banner.Hide()", Engine.Log.Last(l => l.Contains("Banner")));
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void AFallEndsTheRoundShowsThePanelAndKeepsTheBest()
	{
		PlayToFall(1);
		// One landed jump scores 2.
		Assert.Equal(2, ScoreManager.Instance.Score);
		Assert.Equal(GameManager.GameStatusType.GameOver, GameManager.Instance.GameStatus);
		Assert.True(RoleManager.Instance.IsDead());
		Assert.StartsWith("dead0", RoleManager.Instance.PlayerComponent.DeadEffect.clip.name.Split('/').Last());
		Assert.NotNull(GameController.Instance.DeadAnimGo);
		Assert.False(UIManager.Instance.PanelGameOn.activeInHierarchy);
		Assert.True(UIManager.Instance.PanelGameOver.GetComponent<PanelGameOver>().IsShowing);
		Assert.Equal("2", Active("LabelScore").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("2", Active("LabelBest").GetComponent<UnityEngine.UI.Text>().text);
		Assert.NotNull(Active("LabelNew"));
		Assert.True(UIManager.Instance.LayerCoin.gameObject.activeInHierarchy);
		Assert.NotNull(Active("BtnAddCoin"));
		Assert.NotNull(Active("BtnGift"));
		// A video ad plays once at the game over.
		Assert.Equal(1, Count("[Advertisement] Show(video)"));
		// this game's score goes to the leaderboard, the game is counted
		Assert.Equal(1, Count("[PriteRen] ReportScore(2, "));
		Assert.Equal(1, LocalDatalManager.Instance.GamesNum);
		// the photo of the fall, written once
		Assert.Equal(1, Count("CaptureScreenshot name is"));
		// A new best gives the photo the name DeadBreakRecord.
		Assert.True(File.Exists(PhotoManager.Instance.GetPhotoPath("DeadBreakRecord")));
		// Quitting and loading again on the same data folder shows the best of 2 was saved.
		Engine.Quit();
		Load();
		Assert.Equal(2, LocalDatalManager.Instance.BestScore);
		Assert.Empty(Errors());
	}

	[Theory]
	[InlineData("BtnRestart")]
	[InlineData("BtnRestartBig")]
	public void RestartStartsANewRoundAtOnce(string button)
	{
		if (button == "BtnRestartBig")
		{
			// With no video, the gift waiting and no coins for a draw, the big restart becomes the
			// main action.
			AdManager.Instance.CanPlay = false;
			LocalDatalManager.Instance.LastGiftTime = DateTimeUtils.GetTimeStamp(true);
		}
		PlayToFall(1);
		Assert.True(Engine.Click(button));
		Engine.Run(0.5f);
		AssertRound();
		Assert.False(UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().IsShowing);
		Assert.EndsWith("Banner.Show()", Engine.Log.Last(l => l.Contains("Banner")));
		// the new round plays and ends as the first did
		Hold(0.85f, 3);
		// The counts include the first round: two photos and two games.
		Assert.Equal(2, ScoreManager.Instance.Score);
		Hold(1.4f, 4);
		Assert.Equal(GameManager.GameStatusType.GameOver, GameManager.Instance.GameStatus);
		Assert.Equal(2, Count("CaptureScreenshot name is"));
		Assert.Equal(2, LocalDatalManager.Instance.GamesNum);
		Assert.Empty(Errors());
	}

	[Fact]
	public void HomeFromTheRoundAndTheGameOverPanelThenEscapeQuits()
	{
		Assert.True(Engine.Click("BtnStart"));
		Engine.Run(1);
		// Escape in a round goes home, as do BtnHome and Escape from the game-over panel; Escape
		// at home asks to quit.
		Engine.Key(KeyCode.Escape);
		Engine.Run(0.5f);
		AssertHome();
		PlayToFall(0);
		Assert.True(Engine.Click("BtnScore"));
		Assert.Equal(1, Count("[HEGameKit] ShowLeaderboard()"));
		Assert.True(Engine.Click("BtnHome"));
		Engine.Run(0.5f);
		AssertHome();
		PlayToFall(0);
		Engine.Key(KeyCode.Escape);
		Engine.Run(0.5f);
		AssertHome();
		Assert.Equal(0, ScoreManager.Instance.Score);
		Engine.Key(KeyCode.Escape);
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Errors());
	}

	// Prize draw when coins reach RollCost, else the gift once its wait has passed, else the video
	// when CanPlay and ready, else the big restart; the others on an arc below it.
	[Theory]
	[InlineData(100, false, true, "BtnGacha")]
	[InlineData(99, false, true, "BtnGift")]
	[InlineData(0, true, true, "BtnMovie")]
	[InlineData(0, true, false, "BtnRestartBig")]
	public void TheMainActionFollowsItsOrder(int coin, bool giftWaits, bool canPlay, string main)
	{
		LocalDatalManager.Instance.Coin = coin;
		if (giftWaits)
			LocalDatalManager.Instance.LastGiftTime = DateTimeUtils.GetTimeStamp(true);
		AdManager.Instance.CanPlay = canPlay;
		PlayToFall(0);
		// Exactly one of the four candidates shows: the one the order picks.
		foreach (string name in new[] { "BtnGacha", "BtnGift", "BtnMovie", "BtnRestartBig" })
			Assert.Equal(name == main, Active(name) != null);
		// Every other button sits at the same distance from the main one, to two decimals, and
		// below its centre; when the big restart is main, the small one drops out of the arc.
		Vector3 centre = Active(main).transform.position;
		string[] arc = main == "BtnRestartBig" ? new[] { "BtnSettingOver", "BtnHome", "BtnRoleOver", "BtnScore" }
			: new[] { "BtnSettingOver", "BtnHome", "BtnRestart", "BtnRoleOver", "BtnScore" };
		float radius = Vector2.Distance(centre, Active("BtnHome").transform.position);
		Assert.True(radius > 0);
		foreach (string name in arc)
		{
			Vector3 p = Active(name).transform.position;
			Assert.Equal(radius, Vector2.Distance(centre, p), 2);
			Assert.True(p.y < centre.y, name);
		}
		Assert.Empty(Errors());
	}

	// The dead bubble: a new best, a fall at 0, or short of the best; its photo takes its name.
	[Theory]
	[InlineData(0, 1, "DeadBreakRecord")]
	[InlineData(0, 0, "DeadCareless")]
	[InlineData(5, 1, "DeadRegret")]
	public void TheDeadBubbleFollowsTheScore(int best, int land, string type)
	{
		// A best of 0 with one landing gives score 2, a new best. No landing gives 0, a careless
		// fall. A best of 5 against a score of 2 falls short.
		if (best > 0)
			LocalDatalManager.Instance.BestScore = best;
		PlayToFall(land);
		// The translated entry holds the bubble's possible lines separated by semicolons, and the
		// bubble must show one of them.
		string[] texts = HESingleton<Localizatron>.Instance.Translate("dia" + type, null, null).Split(';');
		Assert.Contains(DialogueBubble.Instance.DialogueText.text, texts);
		Assert.Equal(1, Count("CaptureScreenshot name is " + PhotoManager.Instance.GetPhotoPath(type)));
		Assert.True(File.Exists(PhotoManager.Instance.GetPhotoPath(type)));
		// A best above the score stays; otherwise the score becomes the best.
		Assert.Equal(best > 0 ? best : ScoreManager.Instance.Score, LocalDatalManager.Instance.BestScore);
		Assert.Empty(Errors());
	}

	// Every achievement of the type whose DestNum the number reaches, through the sign-in service.
	[Theory]
	[InlineData("typePointsList", 19, "")]
	[InlineData("typePointsList", 25, "CgkIneay1t8BEAIQAg")]
	[InlineData("typePointsList", 50, "CgkIneay1t8BEAIQAg CgkIneay1t8BEAIQAw CgkIneay1t8BEAIQBA")]
	[InlineData("typeGamesList", 100, "CgkIneay1t8BEAIQCA CgkIneay1t8BEAIQCQ")]
	public void AchievementsReachedForANumber(string type, int num, string ids)
	{
		// Setting a best score reports the points achievements by itself; the games count goes
		// through TriggerByType.
		if (type == "typePointsList")
			LocalDatalManager.Instance.BestScore = num;
		else
			AchievementsManager.Instance.TriggerByType(type, num);
		string[] reported = Engine.Log.Where(l => l.StartsWith("[Social] ReportProgress(")).ToArray();
		// The ids must be reported in the listed order, each at 100, and an empty list means none
		// is reported: 19 reaches none, 25 one and 50 three.
		Assert.Equal(ids.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(id => "[Social] ReportProgress(" + id + ", 100)"), reported);
		Assert.Empty(Errors());
	}
}
