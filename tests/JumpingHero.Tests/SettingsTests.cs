/*
 * Covers the sound setting, scheduled local notifications, saved progress and a sample scene.
 * Several tests call Engine.Quit and then Load to start again on the same DataPath, so anything
 * the game saves has to survive that cycle, and references taken before it are fetched again
 * afterwards. OpenGift is the shared route through the gift screen after a game over; it gives the
 * screen six seconds before closing it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.iOS;
using Xunit;

public class SettingsTests : GameTest
{
	static LocalDatalManager Data => LocalDatalManager.Instance;

	static void OpenGift()
	{
		Assert.True(Engine.Click("BtnGift"));
		Engine.Run(6);
		Assert.True(Engine.Click("BtnCloseGift"));
		Engine.Run(1);
	}

	[Fact]
	public void SoundSettingIsSavedAndHonoured()
	{
		LayerSetting setting = UIManager.Instance.LayerSetting;
		AudioManager audio = AudioManager.Instance;
		Engine.Run(0.5f);
		Assert.True(audio.GameMusic.isPlaying);
		Assert.True(Engine.Click("BtnSetting"));
		Assert.True(audio.BtnEffect.isPlaying);
		Engine.Run(0.5f);
		Assert.True(setting.gameObject.activeInHierarchy);
		Assert.False(UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().IsShowing);
		// BtnSounds[0] is the sprite for sound on and BtnSounds[1] the one for off, as the toggle
		// assertions below show.
		Assert.Same(setting.BtnSounds[0], setting.BtnSound.sprite);

		Engine.Click("BtnSound");
		Engine.Step();
		Assert.False(Data.EnableMusic);
		Assert.Same(setting.BtnSounds[1], setting.BtnSound.sprite);
		// Turning sound off stops both music sources at once, and later button clicks play no
		// effect.
		Assert.False(audio.GameMusic.isPlaying || audio.RoleMusic.isPlaying);
		Engine.Run(0.5f);
		Engine.Click("BtnAchievement");
		Engine.Click("BtnLink");
		Assert.False(audio.BtnEffect.isPlaying);
		Assert.Contains("[HEGameKit] ShowAchievements()", Engine.Log);
		Assert.Contains(Engine.Log, l => l.StartsWith("[Application] OpenURL(http"));
		Engine.Key(KeyCode.Escape);
		Engine.Step();
		Assert.False(setting.gameObject.activeInHierarchy);
		Assert.True(UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().IsShowing);
		Assert.True(RoleManager.Instance.Player.activeSelf);
		Assert.False(Engine.QuitRequested);

		// Off stays off after quitting and starting again: no music, no effects.
		Engine.Quit();
		Load();
		Assert.False(Data.EnableMusic);
		// The references are taken again after Load so that the assertions look at this run's
		// objects.
		audio = AudioManager.Instance;
		setting = UIManager.Instance.LayerSetting;
		Engine.Click("BtnStart");
		Assert.False(audio.BtnEffect.isPlaying);
		Engine.Run(1);
		// A 1.3 second hold makes a jump, whose effect must stay silent; the four seconds after it
		// let the round reach game over.
		Hold(1.3f);
		Assert.False(RoleManager.Instance.Player.GetComponent<Player>().JumpEffect.isPlaying);
		Engine.Run(4);
		Assert.False(audio.GameMusic.isPlaying);

		// From game over: the sprite shows off; on again plays music and effects; close goes back.
		Assert.True(Engine.Click("BtnSettingOver"));
		Engine.Run(0.5f);
		Assert.Same(setting.BtnSounds[1], setting.BtnSound.sprite);
		Engine.Click("BtnSound");
		Engine.Step();
		Assert.True(Data.EnableMusic);
		Assert.Same(setting.BtnSounds[0], setting.BtnSound.sprite);
		Assert.True(audio.GameMusic.isPlaying);
		Engine.Click("BtnCloseSetting");
		Assert.True(audio.BtnEffect.isPlaying);
		Assert.False(setting.gameObject.activeInHierarchy);
		Assert.True(UIManager.Instance.PanelGameOver.activeInHierarchy);
		Assert.Empty(Errors());
	}

	[Fact]
	public void NotificationsAreScheduledOnPauseAndClearedOnResume()
	{
		Assert.Empty(NotificationServices.scheduledLocalNotifications);
		Engine.Pause(true);
		LocalNotification reminder = Assert.Single(NotificationServices.scheduledLocalNotifications);
		Assert.Equal("Your hero misses you. Come back and jump!", reminder.alertBody);
		// The reminder fires about 48 hours after the pause and has no repeat interval.
		Assert.InRange((reminder.fireDate - DateTime.Now).TotalHours, 47.9, 48);
		Assert.Equal((CalendarUnit)0, reminder.repeatInterval);
		// A new start clears what the last run left.
		Load();
		Assert.Empty(NotificationServices.scheduledLocalNotifications);

		// After a gift the next one is 300 s ahead; its close asks for permission.
		PlayToFall(1);
		Assert.True(UIManager.Instance.PanelGameOver.activeInHierarchy);
		OpenGift();
		Assert.Contains("[HEPlatform] RegistNotificationSettings()", Engine.Log);
		Engine.Pause(true);
		LocalNotification[] notices = NotificationServices.scheduledLocalNotifications;
		// After a gift, a pause schedules the gift notice first and the 48 hour reminder second.
		Assert.Equal(2, notices.Length);
		Assert.Equal("Your free gift is ready. Come and open it!", notices[0].alertBody);
		// The 290 to 300 second range allows for the time that has passed since the gift.
		Assert.InRange((notices[0].fireDate - DateTime.Now).TotalSeconds, 290, 300);
		Assert.Equal(reminder.alertBody, notices[1].alertBody);
		Engine.Pause(false);
		Assert.Empty(NotificationServices.scheduledLocalNotifications);
		Assert.Contains("[NotificationServices] ClearLocalNotifications()", Engine.Log);

		// Only dates ahead are scheduled; a repeating one repeats daily.
		GameLocalNotification.NotificationMessage("past", DateTime.Now.AddSeconds(-1), true);
		Assert.Empty(NotificationServices.scheduledLocalNotifications);
		GameLocalNotification.NotificationMessage("soon", DateTime.Now.AddMinutes(1), true);
		LocalNotification daily = NotificationServices.scheduledLocalNotifications.Last();
		Assert.Equal(CalendarUnit.Day, daily.repeatInterval);
		Assert.Equal("soon", daily.alertBody);
		Engine.Pause(false);
		Assert.Empty(Errors());
	}

	[Fact]
	public void ProgressIsKeptAcrossANewStartOnTheSameData()
	{
		Assert.True(Data.IsNewUser);
		// Defaults for a new user, in this order: coins, best score, role index 1, music on, not
		// shared, no gift time and no gifts today.
		Assert.Equal(new object[] { 0, 0, 1, true, false, 0L, 0 },
			new object[] { Data.Coin, Data.BestScore, Data.RoleIndex, Data.EnableMusic, Data.HasShared, Data.LastGiftTime, Data.TodayGiftTimes });
		// An empty album list comes back as one empty string, not as an empty array.
		Assert.Equal(new[] { "" }, Data.GetPhotoAblumLis());
		Assert.False(Data.IsUsedPromotion("com.example.app"));

		PlayToFall(1);
		Assert.True(UIManager.Instance.PanelGameOver.activeInHierarchy);
		OpenGift();
		Engine.Click("BtnSettingOver");
		Engine.Run(0.5f);
		Engine.Click("BtnSound");
		Data.UnlockRole(5);
		Data.RoleIndex = 5;
		Data.AddPhotoAblumLis("1700000000");
		Data.HasShared = true;
		Data.AddPromotionList("com.example.app");
		object[] saved = { Data.Coin, Data.BestScore, Data.RoleIndex, Data.EnableMusic, Data.HasShared, Data.LastGiftTime, Data.TodayGiftTimes };
		// Confirms the values really changed, so the match after reloading shows they were saved
		// rather than reset to defaults.
		Assert.True(Data.Coin >= 60 && Data.BestScore > 0 && Data.LastGiftTime > 0 && !Data.EnableMusic);

		Engine.Quit();
		Load();
		Assert.Equal(saved, new object[] { Data.Coin, Data.BestScore, Data.RoleIndex, Data.EnableMusic, Data.HasShared, Data.LastGiftTime, Data.TodayGiftTimes });
		Assert.True(Data.IsRoleUnlock(5));
		Assert.Equal(new[] { "1700000000" }, Data.GetPhotoAblumLis());
		Assert.True(Data.IsUsedPromotion("com.example.app"));
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheSampleSendsItsLevelEventsAndRaisesTheProgress()
	{
		// Resets the engine onto the same DataPath and loads the sample scene instead of the game.
		Engine.Reset(1, DataPath);
		MainScene.LoadExample();
		Engine.Step();
		Assert.Contains("[Umeng.Analytics] StartWithAppKeyAndChannelId(app key, App Store)", Engine.Log);
		Assert.True(Engine.Click("StartLevel"));
		Assert.True(Engine.Click("FinishLevel"));
		Assert.Equal(new[] { "[Umeng.GA] StartLevel(your level name)", "[Umeng.GA] FinishLevel(your level name)" },
			Engine.Log.Where(l => l.StartsWith("[Umeng.GA]")));
		Material material = GameObject.Find("test").GetComponent<Renderer>().material;
		Engine.Run(4.95f);
		// _Progress is about 0.5 after 4.95 seconds and between 1 and 1.01 after 10.95 seconds, so
		// it climbs to 1 and stays there.
		Assert.InRange(material.GetFloat("_Progress"), 0.49f, 0.51f);
		Engine.Run(6);
		Assert.InRange(material.GetFloat("_Progress"), 1f, 1.01f);
		Assert.Empty(Errors());
	}
}
