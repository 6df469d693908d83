/*
 * Checks the game's coin and role features through the same engine calls the host uses: the gift
 * and its waits across the daily rollover, prize draws and their weights, the video reward, the
 * role panel and role payments. Each test starts from the fresh scene and empty data folder that
 * GameTest sets up, so coins begin at 0. The tests drive frames with Click, Press, Run and Key.
 * They read the saved data through LocalDatalManager and the screen by object name. T and B look
 * up an active object, so they throw a NullReferenceException when no active object has that name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

public class CoinsAndRolesTests : GameTest
{
	static LocalDatalManager Data { get { return LocalDatalManager.Instance; } }
	/// <summary>
	/// The timestamp is in seconds. Moving LastGiftTime back 301 past a 300 second wait is enough
	/// to bring the gift back.
	/// </summary>
	static long Now { get { return DateTimeUtils.GetTimeStamp(true); } }
	static string T(string name) { return Active(name).GetComponent<Text>().text; }
	static Button B(string name) { return Active(name).GetComponent<Button>(); }
	/// <summary>
	/// The role's name translated as the panels show it, for comparing with TextName.
	/// </summary>
	static string Name(int i) { return Localizatron.Instance.Translate(RoleManager.Instance.RoleList[i].Name); }

	[Fact]
	public void GiftShowsItsCoinsClosesOnAPressAfterTheRevealAndWaits()
	{
		// No jump lands, so the round ends with score 0. With no coins for a draw, the gift is the
		// main action.
		PlayToFall(0);
		Assert.True(Engine.Click("BtnGift"));
		int coins = Data.Coin;
		// The first gift of a day pays 60 to 120 coins. Coins started at 0, so the count equals
		// the gift.
		Assert.InRange(coins, 60, 120);
		Assert.Equal(coins.ToString(), T("CoinNum"));
		// A press while the coins are revealed does not close the panel; after 5.5 s of frames it
		// is still up, now with its close button.
		Engine.Press();
		Engine.Step();
		Engine.Release();
		Engine.Run(5.5f);
		Assert.NotNull(Active("PanelGift"));
		Assert.NotNull(Active("BtnCloseGift"));
		Assert.Equal(coins.ToString(), T("LabelCoinText"));
		// A press after the reveal closes it and returns to the game-over panel, which no longer
		// offers the gift because its wait has begun.
		Engine.Press();
		Engine.Step();
		Engine.Release();
		Engine.Step();
		Assert.Null(Active("PanelGift"));
		Assert.NotNull(Active("PanelGameOver"));
		Assert.Null(Active("BtnGift"));
		// With one gift taken today the wait is the first one, 300 seconds.
		Assert.Equal(300, Data.GetGiftWaitTime());

		// The wait passes during the next round, while the panel is hidden: the gift is the main
		// action again, and it opens.
		Assert.True(Engine.Click("BtnRestart"));
		Engine.Run(1);
		// Puts the last gift 301 seconds in the past, one past the wait, so the gift is active
		// again when the next fall ends the round.
		Data.LastGiftTime -= 301;
		Hold(1.4f, 4);
		Assert.True(B("BtnGift").interactable);
		Assert.True(Engine.Click("BtnGift"));
		Assert.NotNull(Active("PanelGift"));
		Assert.Empty(Errors());
	}

	// Sets the local clock's zone so that it is now `hour` o'clock, through the standard TZ setting.
	static void LocalHour(int hour)
	{
		// Hours to add to UTC so that local time reads `hour`, kept within -9..14. At 20:00 UTC
		// with hour 13: (13 - 20) % 24 = -7, +24 = 17, % 24 = 17, and 17 > 14 gives -7.
		int offset = ((hour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
		if (offset > 14) offset -= 24;
		// Etc zones carry the opposite sign, so an offset of -7 becomes Etc/GMT+7, seven hours
		// behind UTC.
		Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
		// Without clearing the cache, TimeZoneInfo.Local and DateTime.Now keep the zone read
		// before the TZ change.
		TimeZoneInfo.ClearCachedData();
	}

	[Fact]
	public void GiftRangesAndWaitsFollowTheDaysCountAcrossTheRollover()
	{
		PlayToFall(0);
		PanelGameOver over = UIManager.Instance.PanelGameOver.GetComponent<PanelGameOver>();
		// The wait in seconds after 0, 1, 2 and 3 gifts already taken today; from two gifts on it
		// stays at 21600.
		int[] waits = { 300, 1800, 21600, 21600 };
		for (int times = 0; times < waits.Length; times++)
		{
			Data.TodayGiftTimes = times;
			Assert.Equal(waits[times], Data.GetGiftWaitTime());
			// 60 seconds short of the wait hides the gift and 2 seconds past it shows it. With one
			// gift taken, LastGiftTime = Now - 1740 hides it and Now - 1802 shows it.
			Data.LastGiftTime = Now - waits[times] + 60;
			over.Show();
			Assert.Null(Active("BtnGift"));
			Data.LastGiftTime = Now - waits[times] - 2;
			over.Show();
			Assert.NotNull(Active("BtnGift"));
		}
		// The day rolls over at 3 a.m.: at 1 p.m. that is today's, at 1 a.m. yesterday's.
		List<int> first = new List<int>(), later = new List<int>();
		// Kept so finally can restore it and later tests run in the machine's own zone; setting
		// null removes the variable if none was set.
		string zone = Environment.GetEnvironmentVariable("TZ");
		try
		{
			foreach (int hour in new[] { 13, 1 })
			{
				LocalHour(hour);
				Assert.Equal(hour, DateTime.Now.Hour);
				// The last 3 a.m. rollover. At 13 o'clock it is today's, midnight plus 10800 s. At
				// 1 o'clock that moment is still ahead, so 86400 s less gives yesterday's.
				long rollover = DateTimeUtils.TodayStartTime() + 3 * 3600 - (hour < 3 ? 86400 : 0);
				for (int i = 0; i < 200; i++)
				{
					// A previous gift one second before the rollover belongs to the day before, so
					// the count drops to 0 (here from 2). The next gift, stamped at the rollover,
					// counts for today and raises it to 1.
					Data.TodayGiftTimes = 2;
					Data.LastGiftTime = rollover - 1;
					first.Add(GameManager.Instance.AcceptGift());
					Assert.Equal(0, Data.TodayGiftTimes);
					Data.LastGiftTime = rollover;
					later.Add(GameManager.Instance.AcceptGift());
					Assert.Equal(1, Data.TodayGiftTimes);
					// Each accepted gift stamps LastGiftTime with the current time.
					Assert.InRange(Data.LastGiftTime, Now - 5, Now);
				}
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("TZ", zone);
			TimeZoneInfo.ClearCachedData();
		}
		// Over 400 gifts each, the first gift after the rollover covers the full 60..120 range and
		// the second gift of the day covers 110..120.
		Assert.Equal(new[] { 60, 120 }, new[] { first.Min(), first.Max() });
		Assert.Equal(new[] { 110, 120 }, new[] { later.Min(), later.Max() });
		// Coins began at 0 and only these gifts added any.
		Assert.Equal(first.Sum() + later.Sum(), Data.Coin);
		Assert.Empty(Errors());
	}

	[Fact]
	public void DrawUnlocksAndShowsARoleThenSelectPlaysIt()
	{
		// Enough for two draws at 100 coins each: the coin checks go 200, then 100, then 0.
		Data.Coin = 200;
		PlayToFall(0);
		Assert.True(B("BtnGacha").interactable);
		Engine.Click("BtnGacha");
		Engine.Click("BtnCloseGacha");
		Assert.NotNull(Active("PanelGameOver"));
		// Closing and reopening first checks that the draw panel hides the game-over panel and
		// brings it back on close.
		Engine.Click("BtnGacha");
		Assert.Null(Active("PanelGameOver"));
		PanelGacha gacha = Active("PanelGacha").GetComponent<PanelGacha>();
		for (int draw = 1; draw <= 2; draw++)
		{
			int owned = RoleManager.Instance.GetOwnRoleCount();
			Engine.Click("Buttonbuy");
			Assert.Equal(200 - 100 * draw, Data.Coin);
			Assert.Equal(Data.Coin.ToString(), T("LabelCoinText"));
			// While the draw runs, the buy button is off and the name is blank; 2 seconds later
			// the role is shown.
			Assert.False(B("Buttonbuy").interactable);
			Assert.Equal("", T("TextName"));
			Engine.Run(2);
			// The New label shows exactly when the number of owned roles went up.
			Assert.Equal(owned + 1 == RoleManager.Instance.GetOwnRoleCount(), gacha.LabelNew.activeSelf);
			// After the first draw 100 coins remain, enough for another draw; after the second
			// none remain.
			Assert.Equal(draw == 1, B("Buttonbuy").interactable);
			Assert.True(B("BtnCloseGacha").interactable);
			if (draw == 1)
			{
				// The first draw here always brings a new role.
				Assert.True(gacha.LabelNew.activeSelf);
				Engine.Click("BtnShareInGacha");
				Assert.Contains(Engine.Log, l => l.StartsWith("[HEPlatform] ShareWithScreenshot(I just got " + T("TextName") + "!"));
				// Escape leaves the draw panel for the game-over panel, so the second draw reopens
				// it.
				Engine.Key(KeyCode.Escape);
				Assert.NotNull(Active("PanelGameOver"));
				Engine.Click("BtnGacha");
			}
		}
		// Finds the drawn role's index by the translated name the panel shows.
		int role = RoleManager.Instance.RoleList.FindIndex(r => Localizatron.Instance.Translate(r.Name) == T("TextName"));
		Assert.True(Data.IsRoleUnlock(role));
		Engine.Click("BtnSelectInGacha");
		Assert.Equal(role, Data.RoleIndex);
		Assert.Null(Active("PanelGacha"));
		Assert.NotNull(Active("PanelGameOn"));
		Assert.Empty(Errors());
	}

	[Fact]
	public void FirstDrawWithOneRoleOwnedComesFromTheFirstList()
	{
		// Each roll comes from FirstGachaRangeList and unlocks its role at once. Locking it again
		// restores the data, so all 100 rolls start alike.
		Data.UnlockRole(1);
		HashSet<int> seen = new HashSet<int>();
		for (int i = 0; i < 100; i++)
		{
			int r = RoleManager.Instance.Roll();
			Assert.Contains(r, ConfigManager.Instance.FirstGachaRangeList);
			Assert.True(Data.IsRoleUnlock(r));
			Assert.True(GameManager.Instance.IsNewRoleInGacha);
			seen.Add(r);
			Data.LockRole(r);
		}
		// 100 rolls reach every entry of the list.
		Assert.Equal(ConfigManager.Instance.FirstGachaRangeList.Length, seen.Count);
		Assert.Empty(Errors());
	}

	[Theory]
	[InlineData(6, 0)]
	[InlineData(12, 1)]
	public void DrawWeightsOwnedRolesByTheWeightWorkedOut(int ownedUpTo, int addWeight)
	{
		// Owned roles that can come again weigh 0 or RollAddWeight, which is set to 1 here.
		ConfigManager.Instance.RollAddWeight = 1;
		for (int i = 1; i <= ownedUpTo; i++)
			Data.UnlockRole(i);
		int again = 0, rolls = 1000;
		for (int i = 0; i < rolls; i++)
		{
			int r = RoleManager.Instance.Roll();
			// Rolls lie between 2 and 20, so only roles 2..ownedUpTo of those unlocked here can
			// repeat: ownedUpTo - 1 of them, against 20 - ownedUpTo new ones.
			Assert.InRange(r, 2, 20);
			Assert.Equal(r > ownedUpTo, GameManager.Instance.IsNewRoleInGacha);
			// A new role is locked again, so every roll sees the same weights.
			if (r > ownedUpTo) Data.LockRole(r); else again++;
		}
		// owned roles weigh 0 up to ten owned, RollAddWeight after, against 10 for each of the others
		float share = (ownedUpTo - 1) * addWeight / ((ownedUpTo - 1) * addWeight + (20 - ownedUpTo) * 10f);
		// With 6 owned the share is 0, so at most one repeat in 1000 passes. With 12 owned it is
		// 11 / (11 + 8 * 10) = 0.121, so 73 to 170 repeats pass.
		Assert.InRange(again / (float)rolls, share * 0.6f, share * 1.4f + 0.001f);
		Assert.Empty(Errors());
	}

	[Fact]
	public void VideoGivesCoinsWithTheMusicOffWhileItPlays()
	{
		// A gift taken just now makes the gift wait, and no coins rule out a draw, so the video is
		// the main action at the game over.
		Data.LastGiftTime = Now;
		Engine.Click("BtnStart");
		// The coin layer does not open the shop during a round.
		Engine.Click("LayerCoin");
		Assert.Null(Active("LayerShop"));
		Engine.Run(1);
		Hold(1.3f, 3);
		Assert.True(Engine.Click("BtnMovie"));
		// Music is off while the video plays and back on 0.1 s later, when the 20 coin reward has
		// arrived.
		Assert.False(Data.EnableMusic);
		Engine.Run(0.1f);
		Assert.True(Data.EnableMusic);
		Assert.True(AudioManager.Instance.GameMusic.isPlaying);
		Assert.Equal(20, Data.Coin);
		Assert.Equal("20", T("LabelCoinText"));
		// After the video, CanPlay is false and the main-action video is gone, yet the shop's
		// video still plays and pays 20 more.
		Assert.False(AdManager.Instance.CanPlay);
		Assert.Null(Active("BtnMovie"));
		Assert.True(Engine.Click("LayerCoin"));
		Engine.Click("BtnMovieInShop");
		Assert.False(Data.EnableMusic);
		Engine.Run(0.1f);
		Assert.True(Data.EnableMusic);
		Assert.Equal("40", T("LabelCoinText"));
		Engine.Click("BtnCloseShop");
		Assert.Null(Active("LayerShop"));
		Engine.Click("LayerCoin");
		// Escape also closes an open shop.
		Engine.Key(KeyCode.Escape);
		Assert.Null(Active("LayerShop"));
		Assert.Empty(Errors());
	}

	[Fact]
	public void RolePanelMovesTheFocusAndSelectPlaysTheRole()
	{
		Engine.Click("BtnRole");
		Engine.Run(1);
		// The role panel plays its own music and restores the game music when it closes.
		Assert.Equal(MusicType.MusicRole, AudioManager.Instance.MusicType);
		// The count shows index + 1 of 21 roles; the panel opens on index 1.
		Assert.Equal("2/21", T("TextCount"));
		Assert.Equal(Name(1), T("TextName"));
		Transform list = Active("Container").transform;
		Assert.Equal(21, list.childCount);
		// An owned role's cell has no child and a locked role's cell has one; once role 20 is paid
		// for, its cell has none.
		Assert.Equal(0, list.GetChild(1).childCount);
		Assert.Equal(1, list.GetChild(2).childCount);
		Engine.Click("BtnChooseRight");
		Engine.Run(1);
		Assert.Equal("3/21", T("TextCount"));
		Assert.Equal(Name(2), T("TextName"));
		// Role 2 is not owned, so it cannot be selected.
		Assert.False(B("BtnSelectRole").interactable);
		// A 60 px swipe to the left moves the focus two roles on, and one to the right moves it
		// two roles back.
		Swipe(700, 640, 2);
		Assert.Equal("5/21", T("TextCount"));
		Swipe(400, 460, 2);
		Assert.Equal("3/21", T("TextCount"));
		Engine.Key(KeyCode.Escape);
		Assert.Null(Active("PanelRole"));
		Assert.NotNull(Active("BtnStart"));
		Assert.Equal(MusicType.MusicGame, AudioManager.Instance.MusicType);
		Engine.Click("BtnRole");
		Engine.Run(1);
		Assert.Equal("2/21", T("TextCount"));
		Engine.Click("BtnChooseLeft");
		Engine.Run(1);
		Assert.Equal("1/21", T("TextCount"));
		// Role 0 is owned and can be played; selecting it closes the panel and starts a round.
		Assert.True(B("BtnSelectRole").interactable);
		Engine.Click("BtnSelectRole");
		Assert.Equal(0, Data.RoleIndex);
		Assert.Null(Active("PanelRole"));
		Assert.NotNull(Active("PanelGameOn"));
		Assert.Equal(MusicType.MusicGame, AudioManager.Instance.MusicType);
		Engine.Run(3);
		Assert.Equal(GameManager.GameStatusType.GameOn, GameManager.Instance.GameStatus);
		Assert.Empty(Errors());
	}

	[Fact]
	public void UnpaidRoleStaysLocked()
	{
		PlayToFall(0);
		// Opens the role panel from the game-over panel.
		Engine.Click("BtnRoleOver");
		Engine.Run(1);
		Engine.Click("BtnChooseRight");
		Engine.Run(1);
		// Select is off on a locked role, so no payment is requested.
		Engine.Click("BtnSelectRole");
		Engine.Step();
		Assert.DoesNotContain(Engine.Log, l => l.Contains("RequestPayment"));
		// Calls the panel's private SelectRole for role 20, the last one, by reflection. It
		// requests payment, the logged answer is an error, and the role stays locked.
		typeof(PanelRole).GetMethod("SelectRole", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(Active("PanelRole").GetComponent<PanelRole>(), new object[] { 20 });
		Engine.Step();
		Assert.Contains("[HEGspKit] RequestPayment(gapjumpcharacter021)", Engine.Log);
		Assert.Contains("PaymentCallback message is :gapjumpcharacter021,Error", Engine.Log);
		Assert.False(Data.IsRoleUnlock(20));
		// Closing returns to where the panel was opened: the game-over panel with the coin layer.
		Engine.Click("BtnCloseRole");
		Assert.NotNull(Active("PanelGameOver"));
		Assert.NotNull(Active("LayerCoin"));
		Assert.Equal(MusicType.MusicGame, AudioManager.Instance.MusicType);
		Assert.Empty(Errors());
	}

	[Fact]
	public void PaidAnswerGoesToThePanelItNames()
	{
		Engine.Click("BtnRole");
		Engine.Run(1);
		// Sends a payment answer straight to the handler with no request made. The role it names
		// unlocks on the open panel, its cell loses the locked child and gets FirstBuy, and no
		// coins are taken.
		HEGspKit.PaymentComplete(null, new HEGameLibEventArgs("gapjumpcharacter021,Success"));
		Engine.Step();
		Transform role = Active("Container").transform.GetChild(20);
		Assert.True(Data.IsRoleUnlock(20));
		Assert.True(role.GetComponent<Animator>().GetBool("FirstBuy"));
		Assert.Equal(0, role.childCount);
		Assert.Equal(0, Data.Coin);
		Engine.Click("BtnCloseRole");
		PlayToFall(0);
		Engine.Click("LayerCoin");
		// A coin purchase answer while the coin layer is open adds 880 coins, updates the label
		// and marks the player as having paid.
		HEGspKit.PaymentComplete(null, new HEGameLibEventArgs("gapjumpcoin002,Success"));
		Assert.Equal(880, Data.Coin);
		Assert.Equal("880", T("LabelCoinText"));
		Assert.True(Data.HasIAP);
		Assert.Empty(Errors());
	}
}
