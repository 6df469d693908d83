/*
 * Plays rounds through the game's own input by computing, from the player's physics, how long to
 * hold the press so that the jump lands on the newest ground. The tests then check scoring, ground
 * recycling, placement against the camera edge, coins, the force meter and weather changes.
 * FramesToNewest reads live positions through Newest and LandOf, so each call is made right before
 * the Hold it sizes, after StartRound has put the game in GameOn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

// A round from BtnStart: charging, jumping, landing and scoring, new grounds, coins and the weather.
public class RoundTests : GameTest
{
	/// <summary>
	/// Clicks BtnStart and runs one second; every round test relies on the status being GameOn
	/// afterwards.
	/// </summary>
	static void StartRound()
	{
		Assert.True(Engine.Click("BtnStart"));
		Engine.Run(1);
		Assert.Equal(GameManager.GameStatusType.GameOn, GameManager.Instance.GameStatus);
	}

	static GameObject Newest()
	{
		// GroundList is ordered oldest first: index 0 is the ground the player stands on, and the
		// last entry is the one created ahead of it.
		return MapGenerator.Instance.GroundList.Last();
	}

	static Bounds LandOf(GameObject ground)
	{
		return ground.GetComponent<Ground>().Lands[0].GetComponent<SpriteRenderer>().bounds;
	}

	// The hold in frames whose jump (Player: 65 Force a second, impulse along (1, 1.5)) comes down on
	// the middle of the newest ground's land.
	static int FramesToNewest()
	{
		Player player = RoleManager.Instance.PlayerComponent;
		Rigidbody2D body = RoleManager.Instance.PlayerRigidbody;
		Bounds feet = player.GetComponent<BoxCollider2D>().bounds, land = LandOf(Newest());
		// g is the effective downward acceleration; dx is the horizontal distance from the centre
		// of the feet to the centre of the land, and dy is the height of the land's top above the
		// feet.
		float g = -Physics2D.gravity.y * body.gravityScale, dx = land.center.x - feet.center.x, dy = land.max.y - feet.min.y;
		int best = 1;
		float bestError = float.MaxValue;
		// Tries holds of 1 to 89 frames and keeps the one with the smallest landing error; on a
		// tie the earlier n stays, because only a strictly smaller error replaces best.
		for (int n = 1; n < 90; n++)
		{
			// Force after n frames, taken to rise by 65 percent of the range per second, so 60
			// frames give ForceMinValue plus 0.65 of the range; dividing by mass gives the launch
			// speed, since an impulse changes velocity by impulse over mass.
			float v = (player.ForceMinValue + (player.ForceMaxValue - player.ForceMinValue) * n * 65f / 60f / 100f) / body.mass;
			float disc = 2.25f * v * v - 2 * g * dy;
			// With launch velocity (v, 1.5v), the later root of 1.5v·t − g·t²/2 = dy is t = (1.5v
			// + √(2.25v² − 2g·dy))/g, and the reach is v·t; a negative discriminant means the arc
			// never gets as high as the land, so that n is rejected.
			float error = disc < 0 ? float.MaxValue : Mathf.Abs(v * (1.5f * v + Mathf.Sqrt(disc)) / g - dx);
			if (error < bestError)
			{
				bestError = error;
				best = n;
			}
		}
		return best;
	}

	static string[] Texts(string key)
	{
		// A localized entry holds several variants separated by ';' and the bubble shows one of
		// them, so the assertions check membership rather than equality.
		return HESingleton<Localizatron>.Instance.Translate(key, null, null).Split(';');
	}

	static float MountainX()
	{
		// The first object with HESceneryBlock stands for the scenery; its x is compared before
		// and after a landing to see that it slid and then came to rest.
		return Engine.Objects.First(o => o.GetComponent<HESceneryBlock>() != null).transform.position.x;
	}

	[Fact]
	public void ARoundLandsOnNewGroundsAndScores()
	{
		StartRound();
		DialogueBubble bubble = DialogueBubble.Instance;
		Assert.Contains(bubble.DialogueText.text, Texts("diaGameStart"));
		// The bubble width is the measured text width plus 40, but never less than
		// MinDialogueLength.
		Assert.Equal(Mathf.Max(TextLenAdjust.GetTextWidth(bubble.DialogueText) + 40f, bubble.MinDialogueLength), bubble.Dialogue.GetComponent<RectTransform>().sizeDelta.x);
		// The camera's left edge in world space; after each landing, the Left marker of the ground
		// just landed on is expected at this x, to two decimals.
		float left = Camera.main.ViewportToWorldPoint(Vector3.zero).x;
		for (int landing = 1; landing <= 2; landing++)
		{
			GameObject old = MapGenerator.Instance.GroundList[0], next = Newest();
			int score = ScoreManager.Instance.Score;
			float mountain = MountainX();
			Hold(FramesToNewest() * Engine.FrameTime);
			Engine.Run(3);

			// Either one or two points per landing are accepted, so the test does not depend on
			// which of the two a landing earns.
			Assert.InRange(ScoreManager.Instance.Score, score + 1, score + 2);
			Assert.Equal("" + ScoreManager.Instance.Score, UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn>().LabelScoreText.text);
			// Unity overloads == so that a destroyed object compares equal to null; this shows the
			// old ground was destroyed, not just removed from the list.
			Assert.True(old == null);
			Assert.Same(next, MapGenerator.Instance.GroundList[0]);
			Assert.Equal(left, next.GetComponent<Ground>().Left.position.x, 2);
			Bounds land = LandOf(next);
			Vector3 player = RoleManager.Instance.PlayerTransform.position;
			Assert.InRange(player.x, land.min.x, land.max.x);
			Assert.Equal(Vector2.zero, RoleManager.Instance.PlayerRigidbody.velocity);
			Assert.True(LandOf(Newest()).min.x > land.max.x);
			Assert.Equal(player, TrailManager.Instance.ParticleTrail.position);
			float slid = MountainX();
			Assert.NotEqual(mountain, slid);
			Engine.Run(1);
			Assert.Equal(slid, MountainX());
			if (landing == 1)
				Assert.Contains(bubble.DialogueText.text, Texts("diaBreackRecord"));
		}
		Assert.Empty(Errors());
	}

	[Fact]
	public void ForceTurnsAt100AndAt0AndChargesOnlyOnThePlayFieldAndOnTheGround()
	{
		StartRound();
		Player player = RoleManager.Instance.PlayerComponent;
		SpriteRenderer block = ObjContainer.Instance.ForceBlockSpriteRenderer;
		// A click on LayerCoin is not on the play field, so the force must stay at 0.
		Assert.True(Engine.Click("LayerCoin"));
		Assert.Equal(0f, player.Force);

		Engine.Press();
		List<float> forces = new List<float>();
		// Holds for 200 frames and records the force each frame; it must reach exactly 100, fall
		// on the next two frames, reach exactly 0 and then rise again, so it swings between the
		// bounds instead of stopping at them.
		for (int i = 0; i < 200; i++)
		{
			Engine.Step();
			forces.Add(player.Force);
			if (player.Force == 100f)
			{
				Assert.Equal(1f, block.color.a);
				Assert.Equal(180f, ObjContainer.Instance.ForceBlockTransform.rotation.eulerAngles.z, 2);
			}
		}
		int top = forces.IndexOf(100f);
		Assert.True(top > 0 && forces[top - 1] < 100f && forces[top + 1] < forces[top] && forces[top + 2] < forces[top + 1]);
		int bottom = forces.IndexOf(0f, top);
		Assert.True(bottom > top && forces[bottom + 1] > 0f && forces[bottom + 2] > forces[bottom + 1]);

		Engine.Release();
		Engine.Run(0.1f);
		Assert.True(player.IsJumping);
		// A press while the player is in the air must not charge, because charging happens only on
		// the ground.
		Engine.Press();
		Engine.Run(0.1f);
		Assert.Equal(0f, player.Force);
		Engine.Release();
		Engine.Run(2);
		Assert.Empty(Errors());
	}

	[Theory]
	[InlineData(12, new[] { 10, 10, 3, 3, 0 }, 0.4f, 0.8f)]
	[InlineData(40, new[] { 0, 0, 0, 0, 10 }, 0.8f, 1.4f)]
	public void ANewGroundIsPickedByTheWeightsForTheScore(int score, int[] weights, float minScale, float maxScale)
	{
		Engine.Run(1);
		ScoreManager.Instance.Score = score;
		MapGenerator.Instance.CreateNewGround();
		Engine.Step();

		GameObject[] prefabs = MapGenerator.Instance.GroundPrefabs;
		Assert.Equal(weights, prefabs.Select(p => p.GetComponent<Ground>().weight));
		Ground ground = Newest().GetComponent<Ground>();
		// Unity names an instantiated object after its prefab with "(Clone)" appended, which
		// identifies the prefab a ground came from.
		int picked = System.Array.FindIndex(prefabs, p => p.name + "(Clone)" == ground.name);
		Assert.True(weights[picked] > 0);
		// The 1e-4 margin allows for float rounding at the ends of the scale range.
		Assert.InRange(ground.Lands[0].transform.localScale.x, minScale - 1e-4f, maxScale + 1e-4f);
		Assert.Empty(Errors());
	}

	[Fact]
	public void ACoinTouchedInFlightIsBankedOnlyOnTheNextLanding()
	{
		StartRound();
		// At seed 1 a coin hangs over the third gap, in the way of the jump to that ground.
		for (int i = 0; i < 2; i++)
		{
			Hold(FramesToNewest() * Engine.FrameTime);
			Engine.Run(3);
		}
		GameObject coin = Engine.Objects.Single(o => o.activeInHierarchy && o.GetComponent<Coin>() != null);
		Player player = RoleManager.Instance.PlayerComponent;
		Hold(FramesToNewest() * Engine.FrameTime);
		// Steps frame by frame, up to 120 frames, until the coin is touched mid-jump.
		for (int i = 0; i < 120 && !ScoreManager.Instance.HasTmpCoin; i++)
			Engine.Step();

		Assert.True(ScoreManager.Instance.HasTmpCoin);
		Assert.True(player.IsJumping);
		Assert.False(coin.activeSelf);
		Assert.True(player.GoldEffect.isPlaying);
		// While the player is in flight, the coin is held only as HasTmpCoin; the saved count and
		// the label stay at 0 until the landing.
		Assert.Equal(0, LocalDatalManager.Instance.Coin);
		Assert.Equal("0", UIManager.Instance.LayerCoin.LabelCoinText.text);

		Engine.Run(3);
		Assert.False(player.IsJumping);
		Assert.False(ScoreManager.Instance.HasTmpCoin);
		Assert.Equal(1, LocalDatalManager.Instance.Coin);
		Assert.Equal("1", UIManager.Instance.LayerCoin.LabelCoinText.text);
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheWeatherMovesOnAtEveryTenPointsAndWrapsBackTo0()
	{
		WeatherResManager.CustomData[] res = WeatherResManager.Instance.ResList;
		int last = res.Length - 1;
		// Starting at the last weather makes the change at ten points wrap round to index 0.
		GameManager.Instance.WeatherIndex = last;
		Engine.Step();
		// The assertions take each AddCoin to add one point: from 8, the first call reaches 9 and
		// keeps the weather, and the second reaches 10 and advances it.
		ScoreManager.Instance.Score = 8;
		ScoreManager.Instance.AddCoin();
		Assert.Equal(last, GameManager.Instance.WeatherIndex);
		ScoreManager.Instance.AddCoin();
		Assert.Equal(0, GameManager.Instance.WeatherIndex);

		Engine.Step();
		Sprite[] day = { res[0].Cloud, res[0].Mountain, res[0].Glow, res[0].Sky };
		Sprite[] before = { res[last].Cloud, res[last].Mountain, res[last].Glow, res[last].Sky };
		SpriteRenderer[] skins = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Skin>() != null).Select(o => o.GetComponent<SpriteRenderer>()).ToArray();
		Assert.NotEmpty(skins);
		Assert.All(skins, s => Assert.Contains(s.sprite, day));
		// Skinned renderers switch to the new sprites at once, while an equal number of unskinned
		// renderers still show the old ones; those are destroyed within one second.
		SpriteRenderer[] fading = Engine.Objects.Select(o => o.GetComponent<SpriteRenderer>()).Where(s => s != null && s.GetComponent<Skin>() == null && before.Contains(s.sprite)).ToArray();
		Assert.Equal(skins.Length, fading.Length);
		Engine.Run(1);
		Assert.All(fading, s => Assert.True(s == null));
		Assert.Empty(Errors());
	}
}
