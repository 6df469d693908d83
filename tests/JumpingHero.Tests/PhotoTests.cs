/*
 * Checks photos: one taken during play, the photo layer with its first-share reward, the album's
 * order, paging, sharing and deleting, the cap on kept photos, and share texts elsewhere. Shot
 * writes a photo file at the path the game uses. For a custom photo it also adds the name to the
 * album list, so the album fills without photos being taken. Pages are turned with Swipe and read
 * from LabelPage.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

public class PhotoTests : GameTest
{
	static LayerPhotoAlbum Album { get { return UIManager.Instance.LayerPhotoAlbum; } }

	// A photo file named as the game names it; a timestamp also goes to the album list.
	static string Shot(string name, bool custom = false)
	{
		// Custom photos are saved as CustomCamera plus their timestamp; game shots are saved under
		// their own name.
		string path = PhotoManager.Instance.GetPhotoPath(custom ? "CustomCamera" + name : name);
		File.WriteAllBytes(path, new Texture2D(1080, 1920).EncodeToPNG());
		if (custom) LocalDatalManager.Instance.AddPhotoAblumLis(name);
		return path;
	}

	static string LastShare()
	{
		// The last share call in the log, which ends with the image path and the download link.
		return Engine.Log.Last(l => l.StartsWith("[HEPlatform] Share"));
	}

	[Fact]
	public void PhotoInPlayFlashesInWaitsPlayAndTheFirstSharePays100CoinsOnce()
	{
		Engine.Click("BtnStart");
		Engine.Run(1);
		Vector3 stand = RoleManager.Instance.PlayerTransform.position;
		Assert.True(Engine.Click("BtnPhotoInGameOn"));
		// The photo's timestamp is the album's only entry.
		string ts = LocalDatalManager.Instance.GetPhotoAblumLis().Single();
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "GameshotCustomCamera" + ts + ".png")));
		Assert.Contains(DialogueBubble.Instance.DialogueText.text, new[] { "Say cheese!", "Smile!" });
		LayerPhoto layer = UIManager.Instance.LayerPhoto;
		Assert.True(layer.IsShowing);
		Assert.False(UIManager.Instance.PanelGameOn.GetComponent<PanelGameOn>().BtnPhotoInGameOn.interactable);
		// A jump is held while the layer shows, and the player stays within 0.05 of where it
		// stood.
		Hold(0.85f, 1);
		Assert.InRange(RoleManager.Instance.PlayerTransform.position.x, stand.x - 0.05f, stand.x + 0.05f);
		Assert.NotNull(Active("BtnClose"));
		Assert.Null(Active("BtnWX0"));
		Assert.Null(Active("BtnWX1"));
		// The tip for the first share's reward is showing.
		Assert.True(layer.FirstShareAddCoinTips.activeSelf);

		Engine.Click("BtnCommonShare");
		string share = Path.Combine(Application.persistentDataPath, "GameshotShare.png");
		// A share sends GameshotShare.png and the store link.
		Assert.EndsWith(", " + share + ", " + ConfigManager.Instance.AppIOSDownLoadUrl + ")", LastShare());
		Assert.True(File.Exists(share));
		// The first share pays 100 coins; the second pays nothing.
		Assert.Equal(100, LocalDatalManager.Instance.Coin);
		Engine.Click("BtnCommonShare");
		Assert.Equal(100, LocalDatalManager.Instance.Coin);
		Assert.Equal("100", Active("LabelCoinText").GetComponent<Text>().text);

		Engine.Click("BtnClose");
		Assert.False(layer.gameObject.activeSelf);
		// After closing, play goes on and scores.
		Hold(0.85f, 3);
		Assert.True(ScoreManager.Instance.Score > 0);
		Engine.Click("BtnPhotoInGameOn");
		Engine.Run(1.5f);
		// Once the first share has been paid, later photos show no reward tip.
		Assert.False(layer.FirstShareAddCoinTips.activeSelf);
		Assert.Empty(Errors());
	}

	[Fact]
	public void AlbumShowsGameShotsFirstThenNewestPhotosSwipesSharesAndDeletes()
	{
		// One game shot, then three custom photos with timestamps 100, 200 and 300, in that order.
		string over = Shot("DeadCareless");
		string oldest = Shot("100", true), middle = Shot("200", true), newest = Shot("300", true);
		Engine.Click("BtnPhotoAlbum");
		Engine.Run(1);
		// Game shots come first, then custom photos newest first: page 1 is DeadCareless, 2 is the
		// 300 photo, 3 the 200 photo and 4 the 100 photo.
		Assert.Equal("1/4", Album.LabelPage.text);
		Engine.Click("BtnShareInPhotoAlbum");
		Assert.Contains(", " + over + ", ", LastShare());
		// A 700 px swipe to the left turns to the next page; one to the right goes back.
		Swipe(900, 200, 1);
		Assert.Equal("2/4", Album.LabelPage.text);
		Engine.Click("BtnShareInPhotoAlbum");
		Assert.Contains(", " + newest + ", ", LastShare());
		Swipe(200, 900, 1);
		Assert.Equal("1/4", Album.LabelPage.text);
		Swipe(900, 200, 1);
		Swipe(900, 200, 1);
		// A 40 px swipe is too short to turn: the two swipes from page 1 end on page 3, the 200
		// photo, and it stays there.
		Swipe(520, 560, 1);
		Assert.Equal("3/4", Album.LabelPage.text);

		// The rebuild after a delete frees the old cells' sprites and textures.
		Sprite[] shown = Album.Container.transform.Cast<Transform>().Select(c => c.GetChild(0).GetComponent<Image>().sprite).ToArray();
		Engine.Click("BtnPhotoDel");
		Assert.All(shown, s => Assert.True(s == null && s.texture == null));
		Assert.False(File.Exists(middle));
		// Deleting page 3 removes the 200 photo's file and timestamp; the count drops to 3, and
		// page 3 is now the 100 photo.
		Assert.Equal(new[] { "100", "300" }, LocalDatalManager.Instance.GetPhotoAblumLis());
		Assert.Equal("3/3", Album.LabelPage.text);
		Engine.Click("BtnShareInPhotoAlbum");
		Assert.Contains(", " + oldest + ", ", LastShare());
		Engine.Click("BtnClosePhotoAlbum");
		Assert.False(Album.gameObject.activeSelf);
		Assert.Empty(Errors());
	}

	[Fact]
	public void SharesElsewhereLogTheirTextWithScoreOrRoleNameAndRateOpensTheStore()
	{
		Engine.Click("BtnShareInHome");
		Assert.Contains("[HEPlatform] ShareWithScreenshot(Come and jump with me!, " + ConfigManager.Instance.AppIOSDownLoadUrl + ")", Engine.Log);
		Engine.Click("BtnRateInHome");
		Assert.Contains("[HEPlatform] OpenAppWithIdentifier(" + ConfigManager.Instance.APPID + ", False)", Engine.Log);
		LocalDatalManager.Instance.AddCoin(100);
		Engine.Click("BtnStart");
		Engine.Run(1);
		Hold(0.85f, 3);
		Hold(1.3f, 4);
		Engine.Click("BtnShareInOver");
		Assert.Contains("[HEPlatform] ShareWithScreenshot(I scored " + ScoreManager.Instance.Score + "! Can you beat it?, " + ConfigManager.Instance.AppIOSDownLoadUrl + ")", Engine.Log);
		Assert.True(ScoreManager.Instance.Score > 0);
		Engine.Click("BtnGacha");
		Engine.Run(2);
		Engine.Click("Buttonbuy");
		Engine.Run(2.5f);
		Engine.Click("BtnShareInGacha");
		Assert.StartsWith("[HEPlatform] ShareWithScreenshot(I just got " + Active("TextName").GetComponent<Text>().text + "!, ", Engine.Log.Last(l => l.Contains("ShareWith")));
		Assert.Empty(Errors());
	}

	[Fact]
	public void AlbumKeepsAtMostCustomPhotoMaxDeletingTheOldestFile()
	{
		// Filling max - 1 photos and then one more reaches the cap without deleting anything.
		int max = ConfigManager.Instance.CustomPhotoMax;
		string[] files = Enumerable.Range(1, max - 1).Select(i => Shot(i.ToString(), true)).ToArray();
		Assert.Equal(max - 1, LocalDatalManager.Instance.GetPhotoAblumLis().Length);
		string last = Shot(max.ToString(), true);
		Assert.Equal(max, LocalDatalManager.Instance.GetPhotoAblumLis().Length);
		Assert.True(File.Exists(files[0]));

		Engine.Click("BtnStart");
		Engine.Run(1);
		// The photo taken in play is one past the cap, so the oldest timestamp, "1", and its file
		// are dropped, leaving "2" first and the new photo last.
		Engine.Click("BtnPhotoInGameOn");
		string[] album = LocalDatalManager.Instance.GetPhotoAblumLis();
		Assert.Equal(max, album.Length);
		Assert.False(File.Exists(files[0]));
		Assert.Equal("2", album[0]);
		Assert.True(File.Exists(files[1]) && File.Exists(last));
		Assert.True(File.Exists(PhotoManager.Instance.GetPhotoPath("CustomCamera" + album[max - 1])));
		Assert.Empty(Errors());
	}

	[Fact]
	public void EmptyAlbumShowsTheNothingLabelWithOnlyTheCloseButton()
	{
		// With no photos the album shows the nothing label, no page count and only its close
		// button.
		Engine.Click("BtnPhotoAlbum");
		Engine.Run(1);
		AssertEmpty();
		// A swipe on the empty album turns nothing and logs no error.
		Swipe(900, 200, 1);
		Engine.Click("BtnClosePhotoAlbum");
		Assert.False(Album.gameObject.activeSelf);

		Shot("100", true);
		Engine.Click("BtnPhotoAlbum");
		Engine.Run(1);
		Assert.Equal("1/1", Album.LabelPage.text);
		Assert.False(Album.LabelNoting.activeSelf);
		// Deleting the only photo brings back the empty view.
		Engine.Click("BtnPhotoDel");
		Engine.Run(1);
		AssertEmpty();
		Assert.Empty(LocalDatalManager.Instance.GetPhotoAblumLis()[0]);
		Assert.Empty(Errors());
	}

	void AssertEmpty()
	{
		Assert.True(Album.LabelNoting.activeInHierarchy);
		Assert.False(Album.LabelPage.gameObject.activeSelf);
		Assert.Equal(new[] { "BtnClosePhotoAlbum" }, Album.Btns.GetComponentsInChildren<Button>().Select(b => b.name).ToArray());
	}
}
