/*
 * Builds the game's objects in code and hands each component its references through public fields.
 * Managers, the background, the stage, the speech bubble and the UI canvas are created as asleep
 * roots, while templates go under a separate inactive parent. Small helpers turn pixel sizes into
 * objects: sprites on new textures, box colliders, short audio clips, and UI images, buttons and
 * labels under RectTransforms. Load ends by waking the roots. LoadExample uses the same helpers
 * for a two-object scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The game's start: builds in code what the Unity scenes and their prefabs held, the objects, names,
// tags, components and public fields that the scripts find and read. The scripts do the rest.
// Scene roots are built asleep and woken in order at the end, so every Awake sees its fields filled
// and the Starts run in the order the scripts rely on (LocalDatalManager before GameController,
// LayerCoin before UIManager). Prefabs live under one inactive root and never wake.
public static class MainScene
{
	// Canvas pixels to world units: a 1080 x 1920 canvas over the camera's 10-unit-high view.
	const float UiScale = 1f / 192f;

	// A land is a 150 x 320 px pillar pivoted at its bottom centre: its top is 3.2 above its ground,
	// so the grounds placed at y -6.0 and -5.2 show their tops at -2.8 and -2.0.
	const int LandPxW = 150;
	const int LandPxH = 320;
	/// <summary>
	/// Sprite.Create's default is 100 pixels per unit, which gives a land 1.5 × 3.2 world units.
	/// These sizes feed the land's collider and the Left/Right markers.
	/// </summary>
	const float LandW = LandPxW / 100f;
	const float LandH = LandPxH / 100f;

	// Player.FixedUpdate gives the player v = (1, 1.5) * F / mass with F = 5 + 20 * Force / 100, and
	// Force climbs 65 a second while held. Landing back at its own height, a jump carries
	// 3 F^2 / (mass^2 * 9.81 * gravityScale) to the right: 2.1 units for a 0.6 s hold, 3.1 for 0.8 s,
	// 4.2 for 1.0 s. Ground.AdjustPosition leaves about 1.5 to 4.5 units from where the player stands
	// to the next land's centre (0.7 past the land's edge, and within one screen width of its left
	// edge); the one step up of 0.8 (the second ground) takes a hold of 0.7 s or more.
	const float PlayerMass = 3.4f;
	/// <summary>
	/// From the range formula above, every jump distance scales with 1 / (mass² × gravityScale).
	/// Raising either constant shortens all jumps, and the 0.8 step-up then needs a longer hold.
	/// </summary>
	const float PlayerGravityScale = 2f;

	/// <summary>
	/// Roots created by Root since the last clear. It is cleared at the start of Load and
	/// LoadExample and after waking, so a second load does not wake the first one's roots again.
	/// </summary>
	static readonly List<GameObject> m_Roots = new List<GameObject> ();
	/// <summary>
	/// One font shared by every Txt label and handed to the components that take a font field.
	/// </summary>
	static Font m_Font;

	public static void Load ()
	{
		m_Roots.Clear ();
		m_Font = new Font ("Arial");
		// One controller object, named RoleShow, given to both PanelGacha and PanelRole.
		RuntimeAnimatorController roleAnim = new RuntimeAnimatorController ();
		roleAnim.name = "RoleShow";

		MainCamera ();
		// The EventSystem and its StandaloneInputModule are what deliver pointer and touch input
		// to the canvas buttons.
		GameObject eventSystem = Root ("EventSystem");
		eventSystem.AddComponent<EventSystem> ();
		eventSystem.AddComponent<StandaloneInputModule> ();

		// Prefabs
		Transform prefabs = new GameObject ("Prefabs").transform;
		// It is not made through Root and so is not in m_Roots. WakeRoots therefore never
		// activates it, and its children stay inactive templates.
		prefabs.gameObject.SetActive (false);

		// 20 px is 0.2 units. The marker's collider is sized separately below.
		GameObject redPoint = Sprite2D ("RedPoint", prefabs, 0, 0, 20, 20).gameObject;
		redPoint.AddComponent<Animator> ();
		// Reaches 0.25 above the land's top, 0.2 higher than the LandTrigger: a player coming down
		// on it scores the perfect before the landing kills the marker.
		Box (redPoint, 0.2f, 0.6f, 0.05f, true);
		RedPoint red = redPoint.AddComponent<RedPoint> ();
		// Glow and ScorePlusOne are siblings under the prefab parent, not children of the marker.
		// RedPoint only holds references to them.
		red.Glow = Sprite2D ("Glow", prefabs, 0, 0, 100, 100).gameObject;
		red.Score = Sprite2D ("ScorePlusOne", prefabs, 0, 0, 80, 50).gameObject;

		GameObject coin = Sprite2D ("Coin", prefabs, 0, 0, 40, 40).gameObject;
		// A 0.4-unit trigger square. Its Coin component reacts when the Player-tagged object
		// enters it.
		Box (coin, 0.4f, 0.4f, 0, true);
		coin.AddComponent<Coin> ();

		GameObject deadAnim = Sprite2D ("DeadAnim", prefabs, 0, 0, 122, 122).gameObject;
		deadAnim.AddComponent<Animator> ();
		GameObject unlockIcon = Sprite2D ("UnlockIcon", prefabs, 0, 0, 122, 122).gameObject;
		// A 720 px cell with a 540 px Photo inside. It is handed to LayerPhotoAlbum further down
		// as its cell template.
		GameObject photoCell = Ui ("PhotoCell", prefabs, 0, 0, 720, 720);
		Img ("Photo", photoCell.transform, 0, 0, 540, 540);

		GameObject playerPrefab = Child ("Player", prefabs);
		playerPrefab.tag = "Player";
		// A dynamic body, so gravity and the jump velocity move it. Its box is solid, not a
		// trigger, so it comes to rest on the lands' solid boxes.
		Rigidbody2D body = playerPrefab.AddComponent<Rigidbody2D> ();
		body.mass = PlayerMass;
		body.gravityScale = PlayerGravityScale;
		// The feet are 0.285 below the pivot (Player.PlaySmoke).
		Box (playerPrefab, 0.4f, 0.57f, 0, false);
		Player player = playerPrefab.AddComponent<Player> ();
		player.JumpEffect = Sound ("JumpEffect", playerPrefab.transform);
		player.ScoreEffect = Sound ("ScoreEffect", playerPrefab.transform);
		player.OnPressUpEffect = Sound ("OnPressUpEffect", playerPrefab.transform);
		player.OnPressDownEffect = Sound ("OnPressDownEffect", playerPrefab.transform);
		player.LandEffect = Sound ("LandEffect", playerPrefab.transform);
		player.DeadEffect = Sound ("DeadEffect", playerPrefab.transform);
		player.GoldEffect = Sound ("GoldEffect", playerPrefab.transform);
		// The death animation template that GameController.GameOver instantiates at the player's
		// position.
		player.DeadAnimPrefab = deadAnim;

		// Role skins: entry 0 is the random pick; RoleManager adds the PlayerAnim and reads the Animator.
		List<RoleManager.CustomData> roles = new List<RoleManager.CustomData> ();
		// i runs from 0 to 20 inclusive, giving 21 skins Role00 to Role20, all with weight 10.
		// Their names are "kRole" plus the same two digits.
		for (int i = 0; i <= 20; i++) {
			GameObject skin = Sprite2D ("Role" + i.ToString ("00"), prefabs, 0, 0, 122, 122).gameObject;
			skin.AddComponent<Animator> ();
			roles.Add (new RoleManager.CustomData { Go = skin, Weight = 10, Name = "kRole" + i.ToString ("00") });
		}

		// Grounds: 0 and 1 plain, 2 and 3 moving, 4 the wide Balance ground of every 20th point.
		GameObject groundBorn = GroundPrefab ("GroundBorn", prefabs, GroundType.Normal, redPoint);
		// The spawn ground is built like the others, with one land, a trigger and Left/Right
		// markers, but it is flagged IsBornPoint.
		groundBorn.GetComponent<Ground> ().IsBornPoint = true;
		GameObject[] grounds = new GameObject[5];
		for (int i = 0; i < grounds.Length; i++)
			grounds [i] = GroundPrefab ("Ground" + i, prefabs, i == 4 ? GroundType.Balance : GroundType.Normal, redPoint);
		// MoveController goes on the ground root, so the land, its trigger and the Left/Right
		// markers all move together.
		grounds [2].AddComponent<MoveController> ().moveType = MoveController.MoveType.Horizontal;
		grounds [3].AddComponent<MoveController> ().moveType = MoveController.MoveType.Vertical;

		// Managers
		Root ("LocalDatalManager").AddComponent<LocalDatalManager> ();
		// Root order sets wake order. LocalDatalManager's root is created just before this one, so
		// it wakes before every manager listed after it.
		ConfigManager config = Root ("ConfigManager").AddComponent<ConfigManager> ();
		config.FirstGachaRangeList = new int[] { 2, 3, 4, 5 };
		Root ("GameManager").AddComponent<GameManager> ();

		WeatherResManager weather = Root ("WeatherResManager").AddComponent<WeatherResManager> ();
		weather.ResList = new WeatherResManager.CustomData[4];
		// ResList has four entries. Index i is cast to GameManager.WeatherType, and the value's
		// name becomes the prefix of that entry's four sprite names.
		for (int i = 0; i < weather.ResList.Length; i++) {
			string w = ((GameManager.WeatherType)i).ToString ();
			weather.ResList [i] = new WeatherResManager.CustomData {
				Cloud = Spr (w + "Cloud", 563, 300), Mountain = Spr (w + "Mountain", 880, 300),
				Glow = Spr (w + "Glow", 400, 400), Sky = Spr (w + "Sky", 563, 1000)
			};
		}

		FontResManager fonts = Root ("FontResManager").AddComponent<FontResManager> ();
		// Ten entries, one per digit 0 to 9, each with a day sprite and a night sprite of 60 × 90
		// px.
		fonts.ResList = new FontResManager.CustomData[10];
		for (int i = 0; i < fonts.ResList.Length; i++)
			fonts.ResList [i] = new FontResManager.CustomData { Day = Spr ("DayNum" + i, 60, 90), Night = Spr ("NightNum" + i, 60, 90) };

		// ScoreManager gets the inactive coin template from the prefab parent.
		Root ("ScoreManager").AddComponent<ScoreManager> ().CoinPrefab = coin;
		Root ("PhotoManager").AddComponent<PhotoManager> ();

		AudioManager audio = Root ("AudioManager").AddComponent<AudioManager> ();
		audio.BtnEffect = Sound ("BtnEffect", audio.transform);
		audio.BestEffect = Sound ("BestEffect", audio.transform);
		audio.GachaOutEffect = Sound ("GachaOutEffect", audio.transform);
		audio.GiftOutEffect = Sound ("GiftOutEffect", audio.transform);
		audio.CameraEffect = Sound ("CameraEffect", audio.transform);
		// Only the two music sources loop. The effects play once per call.
		audio.GameMusic = Sound ("GameMusic", audio.transform, true);
		audio.RoleMusic = Sound ("RoleMusic", audio.transform, true);

		Root ("AdManager").AddComponent<AdManager> ();
		Root ("AchievementsManager").AddComponent<AchievementsManager> ();
		Root ("UITween").AddComponent<UITween> ();
		Root ("GameLocalNotification").AddComponent<GameLocalNotification> ();

		// Background: weather layers and the scrolling mountains
		Transform background = Root ("Background").transform;
		// Each background sprite carries a Skin with the Type whose sprite size it shares in
		// ResList: 563 × 1000 for sky, 400 × 400 for glow, 563 × 300 for cloud.
		SkinLayer ("Sky", background, 0, 0, 563, 1000, Skin.Type.Sky);
		// The glow transform is kept so that PanelGameOn.SkyGlowTransform can receive it.
		Transform skyGlow = SkinLayer ("SkyGlow", background, 0, 3, 400, 400, Skin.Type.Glow).transform;
		SkinLayer ("Cloud", background, 0, 2, 563, 300, Skin.Type.Cloud);

		WeatherControl weatherControl = Root ("WeatherControl").AddComponent<WeatherControl> ();
		// The mountains root is a child of WeatherControl and starts 3 below its origin.
		GameObject mountains = Child ("Mountains", weatherControl.transform, 0, -3);
		weatherControl.MountainHM = mountains.AddComponent<HELevelManager> ();
		// Pinned 2 above the screen's bottom edge.
		mountains.AddComponent<AlignmentLayout> ().position = new Vector2 (0, 2);
		GameObject mountainLayer = Child ("MountainLayer", mountains.transform);
		mountainLayer.AddComponent<HESceneryLayer> ();
		for (int i = 0; i < 2; i++)
			SkinLayer ("Mountain" + i, mountainLayer.transform, 8.8f * i, 0, 880, 300, Skin.Type.Mountain).AddComponent<HESceneryBlock> ().width = 8.8f;

		// The stage
		GameObject stage = Root ("GameStage");
		// MoveContainer is shared: MapGenerator and DialogueBubble both receive the same object.
		GameObject moveContainer = Child ("MoveContainer", stage.transform);
		// MapGenerator is a root of its own. The stage, container, ground templates and
		// WeatherControl reach it only through these fields.
		MapGenerator map = Root ("MapGenerator").AddComponent<MapGenerator> ();
		map.GroundBorn = groundBorn;
		map.GroundPrefabs = grounds;
		map.GameStage = stage.transform;
		map.MoveContainer = moveContainer;
		map.WeatherControl = weatherControl;

		RoleManager roleManager = Root ("RoleManager").AddComponent<RoleManager> ();
		roleManager.PlayerPrefab = playerPrefab;
		roleManager.RoleList = roles;

		ObjContainer objs = Root ("ObjContainer").AddComponent<ObjContainer> ();
		// ForceBlock sits 2 above ObjContainer's origin. Its sprite is a child, so the block and
		// its sprite have separate transforms.
		GameObject forceBlock = Child ("ForceBlock", objs.transform, 0, 2);
		objs.ForceBlockTransform = forceBlock.transform;
		objs.ForceBlockSpriteRenderer = Sprite2D ("ForceBlockSelf", forceBlock.transform, 0, 0, 120, 120);
		objs.ForceBlockSelfTransform = objs.ForceBlockSpriteRenderer.transform;
		objs.ForceBlockFront = Sprite2D ("ForceBlockFront", objs.transform, 0, 2, 120, 120).gameObject;
		// The smoke object starts at y -10, well below the 10-unit-high view.
		objs.Smoke = Sprite2D ("Smoke", objs.transform, 0, -10, 100, 50).gameObject;
		objs.Smoke.AddComponent<Animator> ();
		objs.RedPoint = redPoint;

		TrailManager trail = Root ("TrailManager").AddComponent<TrailManager> ();
		trail.ParticleTrail = Child ("ParticleTrail", trail.transform).transform;
		trail.ParticleTrail.gameObject.AddComponent<ParticleSystem> ();

		// The speech bubble over the player, in canvas pixels
		DialogueBubble bubble = Root ("DialogueBubble").AddComponent<DialogueBubble> ();
		GameObject bubbleCanvas = Child ("BubbleCanvas", bubble.transform);
		// Scaling the bubble's canvas by UiScale lets its children be laid out in canvas pixels,
		// like the main UI.
		bubbleCanvas.transform.localScale = Vector3.one * UiScale;
		bubble.Dialogue = Img ("Dialogue", bubbleCanvas.transform, 0, 0, 100, 70).gameObject;
		// At scale zero the bubble is invisible until something scales it up.
		bubble.Dialogue.transform.localScale = Vector3.zero;
		bubble.DialogueText = Txt ("DialogueText", bubble.Dialogue.transform, 0, 0, "", 28);
		// The two anchor points sit 60 px either side of centre, 10 px outside the 100 px-wide
		// bubble image.
		bubble.LeftPoint = Ui ("LeftPoint", bubble.Dialogue.transform, -60, 0, 0, 0).transform;
		bubble.RightPoint = Ui ("RightPoint", bubble.Dialogue.transform, 60, 0, 0, 0).transform;
		bubble.MoveContainer = moveContainer;
		bubble.ChineseFont = m_Font;

		// UI
		GameObject canvasGo = Root ("Canvas", true);
		canvasGo.transform.localScale = Vector3.one * UiScale;
		((RectTransform)canvasGo.transform).sizeDelta = new Vector2 (1080, 1920);
		Transform canvas = canvasGo.transform;

		// Only the home, game-on and game-over panels start active (third argument). Every other
		// panel starts inactive.
		GameObject home = Panel ("PanelGameHome", canvas, true);
		PanelGameHome gameHome = home.AddComponent<PanelGameHome> ();
		gameHome.ImgLogo = Img ("ImgLogo", home.transform, 0, 560, 800, 300).gameObject;
		gameHome.Btns = Ui ("Btns", home.transform, 0, 0, 1080, 1920).transform;
		gameHome.Btns.gameObject.AddComponent<Animator> ();
		// The start button is 320 px and sits at -150. The other home buttons use the default 160
		// px size, spaced 190 px apart along y -600 from x -380 to 380.
		Btn ("BtnStart", gameHome.Btns, 0, -150, 320, 320);
		Btn ("BtnRateInHome", gameHome.Btns, -380, -600);
		Btn ("BtnSetting", gameHome.Btns, -190, -600);
		Btn ("BtnRole", gameHome.Btns, 0, -600);
		Button share = Btn ("BtnShareInHome", gameHome.Btns, 190, -600);
		// ImgShare and ImgPromotion are stacked at the same spot inside the share button.
		gameHome.ImgShare = Img ("ImgShare", share.transform, 0, 0, 120, 120).gameObject;
		gameHome.ImgPromotion = Img ("ImgPromotion", share.transform, 0, 0, 120, 120).gameObject;
		gameHome.PhotoAlbum = Btn ("BtnPhotoAlbum", gameHome.Btns, 380, -600).gameObject;
		gameHome.PhotoAlbumBack = Img ("PhotoAlbumBack", gameHome.PhotoAlbum.transform, 0, 0, 130, 130);
		gameHome.PhotoAlbumFront = Img ("PhotoAlbumFront", gameHome.PhotoAlbum.transform, 0, 0, 110, 110);

		GameObject gameOn = Panel ("PanelGameOn", canvas, true);
		PanelGameOn panelGameOn = gameOn.AddComponent<PanelGameOn> ();
		// The score label sits 576 px above centre, in the top part of the 1920 px-high canvas.
		panelGameOn.LabelScoreText = Txt ("LabelScoreText", gameOn.transform, 0, 576, "0", 120);
		panelGameOn.LabelPerfect = Txt ("LabelPerfect", gameOn.transform, 0, 400, "Perfect!", 60).gameObject;
		panelGameOn.SkyGlowTransform = skyGlow;
		panelGameOn.LabelTutTips = Txt ("LabelTutTips", gameOn.transform, 0, 150, "Hold to charge, release to jump", 40);
		panelGameOn.BtnPhotoInGameOn = Btn ("BtnPhotoInGameOn", gameOn.transform, 440, 820, 120, 120);

		// The coin bar is itself the button that opens the shop.
		Button coinBar = Btn ("LayerCoin", canvas, 360, 880, 300, 100);
		// LayerCoin is added to the button object itself, not to a child.
		LayerCoin layerCoin = coinBar.gameObject.AddComponent<LayerCoin> ();
		Img ("ImgCoin", coinBar.transform, -110, 0, 60, 60);
		layerCoin.LabelCoinText = Txt ("LabelCoinText", coinBar.transform, 10, 0, "0", 48);
		layerCoin.BtnAddCoin = Btn ("BtnAddCoin", coinBar.transform, 120, 0, 60, 60).gameObject;

		// Game over: the main action sits on Circle, the other buttons on an arc 300 px from it.
		GameObject over = Panel ("PanelGameOver", canvas, true);
		PanelGameOver gameOver = over.AddComponent<PanelGameOver> ();
		gameOver.BgImg = Img ("BgImg", over.transform, 0, 0, 1080, 1920);
		gameOver.BgScore = Img ("BgScore", over.transform, 0, 450, 700, 420).gameObject;
		Transform score = gameOver.BgScore.transform;
		gameOver.LabelScoreTitle = Txt ("LabelScoreTitle", score, 0, 150, "Score", 48);
		gameOver.LabelScore = Txt ("LabelScore", score, 0, 60, "0", 96);
		gameOver.LabelBestTitle = Txt ("LabelBestTitle", score, 0, -50, "Best", 48);
		gameOver.LabelBest = Txt ("LabelBest", score, 0, -130, "0", 72);
		LocalizedFont (gameOver.LabelScore);
		LocalizedFont (gameOver.LabelBest);
		gameOver.LabelNew = Img ("LabelNew", score, 260, 60, 140, 70).gameObject;
		// Circle sits at (0, -250), where MainButton places every main button, so all four main
		// buttons stack on it.
		gameOver.Circle = Ui ("Circle", over.transform, 0, -250, 300, 300);
		gameOver.BtnGaCha = MainButton ("BtnGacha", over.transform);
		// FindChild locates the Icon image made by MainButton, and the Animator is added to that
		// icon.
		gameOver.GachaAnim = gameOver.BtnGaCha.transform.FindChild ("Icon").gameObject.AddComponent<Animator> ();
		gameOver.BtnGift = MainButton ("BtnGift", over.transform);
		gameOver.GiftAnim = gameOver.BtnGift.transform.FindChild ("Icon").gameObject.AddComponent<Animator> ();
		gameOver.BtnMovie = MainButton ("BtnMovie", over.transform);
		gameOver.MovieBottom = Img ("MovieBottom", gameOver.BtnMovie.transform, 0, -120, 200, 60).gameObject;
		gameOver.BtnRestartBig = MainButton ("BtnRestartBig", over.transform);
		// Example: BtnSettingOver at (-277, -365) is offset (-277, -115) from Circle, which gives
		// √(277² + 115²) ≈ 300 px. The five buttons are mirrored about x 0.
		gameOver.BtnSetting = Btn ("BtnSettingOver", over.transform, -277, -365);
		gameOver.BtnHome = Btn ("BtnHome", over.transform, -167, -500);
		gameOver.BtnRestart = Btn ("BtnRestart", over.transform, 0, -550);
		gameOver.BtnRole = Btn ("BtnRoleOver", over.transform, 167, -500);
		gameOver.BtnScore = Btn ("BtnScore", over.transform, 277, -365);
		// Placed at the same spot as BtnPhotoInGameOn on the game-on panel.
		Btn ("BtnShareInOver", over.transform, 440, 820, 120, 120);

		GameObject gacha = Panel ("PanelGacha", canvas, false);
		PanelGacha panelGacha = gacha.AddComponent<PanelGacha> ();
		Img ("BgImg", gacha.transform, 0, 0, 1080, 1920);
		panelGacha.Anim = Img ("GachaMachine", gacha.transform, 0, 250, 600, 700).gameObject;
		panelGacha.Anim.AddComponent<Animator> ();
		panelGacha.AnimController = roleAnim;
		panelGacha.BtnCloseGacha = Btn ("BtnCloseGacha", gacha.transform, -440, 820, 120, 120);
		panelGacha.BtnSelectInGacha = Btn ("BtnSelectInGacha", gacha.transform, -200, -480, 320, 130);
		panelGacha.BtnShareInGacha = Btn ("BtnShareInGacha", gacha.transform, 200, -480, 320, 130);
		panelGacha.BtnRoll = Btn ("Buttonbuy", gacha.transform, 0, -700, 420, 150);
		panelGacha.BtnrollBg = Img ("BtnrollBg", panelGacha.BtnRoll.transform, 0, 0, 420, 150).gameObject;
		// BtnRollContent holds the coin icon at x -90 and the price text at x 40, side by side
		// inside the roll button.
		panelGacha.BtnRollContent = Ui ("BtnRollContent", panelGacha.BtnRoll.transform, 0, 0, 420, 150);
		panelGacha.BtnRollText = Txt ("Text", panelGacha.BtnRollContent.transform, 40, 0, "100", 56);
		panelGacha.BtnRollCoinIcon = Img ("Imagecoin", panelGacha.BtnRollContent.transform, -90, 0, 70, 70);
		panelGacha.CoinImage = Img ("ImgCoin", gacha.transform, -60, -820, 60, 60);
		panelGacha.TextName = Txt ("TextName", gacha.transform, 0, -300, "", 56);
		panelGacha.TextTipNoCoin = Txt ("TextTipNoCoin", gacha.transform, 0, -820, "Not enough coins", 40);
		panelGacha.LabelNew = Img ("LabelNew", gacha.transform, 260, -300, 140, 70).gameObject;
		panelGacha.ChineseFont = m_Font;

		GameObject gift = Panel ("PanelGift", canvas, false);
		PanelGift panelGift = gift.AddComponent<PanelGift> ();
		panelGift.BgImg = Img ("BgImg", gift.transform, 0, 0, 1080, 1920);
		panelGift.Coin = Img ("Coin", gift.transform, 0, 150, 300, 300).gameObject;
		panelGift.CoinNum = Txt ("CoinNum", gift.transform, 0, -100, "0", 96);
		// Ui returns a GameObject, so the ParticleSystem goes onto a zero-sized RectTransform
		// object.
		panelGift.ParticleGold = Ui ("ParticleGold", gift.transform, 0, 150, 0, 0).AddComponent<ParticleSystem> ();
		panelGift.BtnCloseGift = Btn ("BtnCloseGift", gift.transform, 0, -500, 320, 130).gameObject;

		// The role list is built by PanelRole.Start; Container must sit at x 0 for its first Show.
		GameObject role = Panel ("PanelRole", canvas, false);
		PanelRole panelRole = role.AddComponent<PanelRole> ();
		panelRole.BgImg = Img ("BgImg", role.transform, 0, 0, 1080, 1920);
		panelRole.ScrollViewCanvas = Ui ("ScrollViewCanvas", role.transform, 0, 0, 1080, 700);
		panelRole.Container = Ui ("Container", panelRole.ScrollViewCanvas.transform, 0, 100, 1080, 700);
		panelRole.BtnChooseLeft = Btn ("BtnChooseLeft", role.transform, -460, 100, 100, 160).gameObject;
		panelRole.BtnChooseRight = Btn ("BtnChooseRight", role.transform, 460, 100, 100, 160).gameObject;
		panelRole.BtnSelect = Btn ("BtnSelectRole", role.transform, 0, -500, 360, 140);
		// The price text is a child of the select button, so it moves and hides with it.
		panelRole.TextPrice = Txt ("TextPrice", panelRole.BtnSelect.transform, 0, 0, "OK", 56);
		Btn ("BtnCloseRole", role.transform, -440, 820, 120, 120);
		Btn ("BtnReStore", role.transform, 440, 820, 120, 120);
		panelRole.TextCount = Txt ("TextCount", role.transform, 0, 600, "", 48);
		panelRole.TextName = Txt ("TextName", role.transform, 0, -300, "", 56);
		panelRole.NoAdsTips = Txt ("NoAdsTips", role.transform, 0, -700, "", 36).gameObject;
		panelRole.FocusOnEffect = Sound ("FocusOnEffect", role.transform);
		panelRole.AnimController = roleAnim;
		panelRole.UnlockIcon = unlockIcon;
		panelRole.ChineseFont = m_Font;
		panelRole.PanelGameHome = home;
		panelRole.PanelGameOn = gameOn;
		panelRole.PanelGameOver = over;
		// The panels that switch to one another get each other's objects here, after every one of
		// them exists.
		gameHome.PanelRole = role;
		gameOver.PanelRole = role;
		gameOver.PanelGacha = gacha;
		gameOver.PanelGift = gift;

		GameObject shop = Panel ("PanelShop", canvas, false);
		PanelShop panelShop = shop.AddComponent<PanelShop> ();
		panelShop.BgImg = Img ("BgImg", shop.transform, 0, 0, 1080, 1920);
		panelShop.PanelGameHome = home;
		panelShop.PanelGameOn = gameOn;
		panelShop.PanelGameOver = over;
		Btn ("BtnCloseShop", shop.transform, -440, 820, 120, 120);
		Btn ("Commodity", shop.transform, 0, 200, 600, 140);

		// PanelNewRole receives no fields.
		Panel ("PanelNewRole", canvas, false).AddComponent<PanelNewRole> ();

		// Layers
		GameObject shopLayer = Panel ("LayerShop", canvas, false);
		LayerShop layerShop = shopLayer.AddComponent<LayerShop> ();
		Img ("BgImg", shopLayer.transform, 0, 0, 1080, 1920);
		Btn ("BtnCloseShop", shopLayer.transform, -440, 820, 120, 120);
		layerShop.BtnMovieInShop = Btn ("BtnMovieInShop", shopLayer.transform, 0, -400, 600, 140).gameObject;
		layerShop.NoAdsTips = Txt ("NoAdsTips", shopLayer.transform, 0, -560, "", 36).gameObject;
		// The in-app coin packs, kept hidden by LayerShop.Start.
		layerShop.IAPContainer = Ui ("IAPContainer", shopLayer.transform, 0, 200, 1080, 700);
		layerShop.PriceTextList = new List<Text> ();
		for (int i = 0; i < 4; i++) {
			// y = 240 - 160i gives 240, 80, -80 and -240. The 140 px buttons are placed at 160 px
			// steps, leaving 20 px gaps.
			Button commodity = Btn ("BtnCommodity" + i, layerShop.IAPContainer.transform, 0, 240 - 160 * i, 600, 140);
			// Each price text sits 180 px right of its button's centre. PriceTextList order
			// follows the button index.
			layerShop.PriceTextList.Add (Txt ("TextPrice", commodity.transform, 180, 0, "", 40));
		}

		// Built with Img rather than Panel, so the full-screen layer has its own image background.
		// It starts inactive.
		GameObject photo = Img ("LayerPhoto", canvas, 0, 0, 1080, 1920).gameObject;
		photo.SetActive (false);
		LayerPhoto layerPhoto = photo.AddComponent<LayerPhoto> ();
		layerPhoto.Container = Ui ("Container", photo.transform, 0, 100, 800, 800);
		layerPhoto.ImgShot = Img ("ImgShot", layerPhoto.Container.transform, 0, 0, 760, 760);
		// Btns [0] and [1] are shown after the photo settles, the WeChat pair [2] and [3] stay hidden.
		layerPhoto.Btns = new GameObject[] {
			Btn ("BtnClose", photo.transform, -440, 820, 120, 120).gameObject,
			Btn ("BtnCommonShare", photo.transform, 0, -550, 320, 130).gameObject,
			Btn ("BtnWX0", photo.transform, -200, -550, 160, 130).gameObject,
			Btn ("BtnWX1", photo.transform, 200, -550, 160, 130).gameObject
		};
		layerPhoto.FirstShareAddCoinTips = Txt ("FirstShareAddCoinTips", photo.transform, 0, -680, "Share for 100 coins", 36).gameObject;
		// A full-screen image laid over the photo, sibling to its buttons.
		layerPhoto.ImgBlink = Img ("ImgBlink", photo.transform, 0, 0, 1080, 1920).gameObject;

		GameObject setting = Panel ("LayerSetting", canvas, false);
		LayerSetting layerSetting = setting.AddComponent<LayerSetting> ();
		layerSetting.BgImg = Img ("BgImg", setting.transform, 0, 0, 1080, 1920);
		layerSetting.Btns = Ui ("Btns", setting.transform, 0, 0, 1080, 1920).transform;
		Btn ("BtnCloseSetting", layerSetting.Btns, -440, 820, 120, 120);
		// Index 0 is SoundOn and index 1 is SoundOff.
		layerSetting.BtnSounds = new List<Sprite> { Spr ("SoundOn", 160, 160), Spr ("SoundOff", 160, 160) };
		layerSetting.BtnSound = Btn ("BtnSound", layerSetting.Btns, -230, 0).GetComponent<Image> ();
		layerSetting.BtnAchievement = Btn ("BtnAchievement", layerSetting.Btns, 230, 0).gameObject;
		layerSetting.BtnLink = Btn ("BtnLink", layerSetting.Btns, 0, 0).gameObject;
		layerSetting.BtnIAPRestore = Btn ("BtnRestoreInSetting", layerSetting.Btns, 0, -300).gameObject;

		// Asleep until its first Show (BtnPhotoAlbum).
		GameObject album = Panel ("LayerPhotoAlbum", canvas, false);
		LayerPhotoAlbum layerPhotoAlbum = album.AddComponent<LayerPhotoAlbum> ();
		layerPhotoAlbum.BgImg = Img ("BgImg", album.transform, 0, 0, 1080, 1920);
		layerPhotoAlbum.Container = Ui ("Container", album.transform, 0, 0, 1080, 1080);
		// The inactive cell template from the prefab parent.
		layerPhotoAlbum.PhotoCell = photoCell;
		layerPhotoAlbum.LabelPage = Txt ("LabelPage", album.transform, 0, -600, "", 48);
		layerPhotoAlbum.LabelNoting = Txt ("LabelNoting", album.transform, 0, 0, "No photos yet", 48).gameObject;
		layerPhotoAlbum.Btns = Ui ("Btns", album.transform, 0, 0, 1080, 1920).transform;
		Btn ("BtnClosePhotoAlbum", layerPhotoAlbum.Btns, -440, 820, 120, 120);
		Btn ("BtnPhotoDel", layerPhotoAlbum.Btns, -200, -760);
		Btn ("BtnShareInPhotoAlbum", layerPhotoAlbum.Btns, 200, -760);

		GameObject promotion = Panel ("LayerPromotion", canvas, false);
		LayerPromotion layerPromotion = promotion.AddComponent<LayerPromotion> ();
		layerPromotion.BtnPromotionImg = Btn ("BtnPromotionImg", promotion.transform, 0, 0, 800, 1100).GetComponent<Image> ();
		Btn ("BtnClosePromotion", promotion.transform, 380, 560, 100, 100);

		// Covers the screen until the home panel first shows.
		GameObject block = Img ("Block", canvas, 0, 0, 1080, 1920).gameObject;

		// UIManager is created after every panel and layer it references.
		UIManager ui = Root ("UIManager").AddComponent<UIManager> ();
		ui.PanelGameHome = home;
		ui.PanelGameOn = gameOn;
		ui.PanelGameOver = over;
		ui.LayerCoin = layerCoin;
		ui.LayerShop = layerShop;
		ui.LayerPhoto = layerPhoto;
		ui.LayerSetting = layerSetting;
		ui.LayerPhotoAlbum = layerPhotoAlbum;
		ui.LayerPromotion = layerPromotion;

		// The last root created, so it wakes after every other root. Block is the cover image made
		// just above.
		Root ("GameController").AddComponent<GameController> ().Block = block;

		// No component above has run Awake yet, because every root is still inactive. This call
		// starts them in creation order.
		WakeRoots ();
	}

	// The Umeng analytics sample and the shader test object.
	public static void LoadExample ()
	{
		m_Roots.Clear ();
		MainCamera ();
		// Same camera as Load, then two roots, woken together at the end.
		Root ("Example").AddComponent<Example> ();
		GameObject testGo = Root ("test");
		testGo.AddComponent<SpriteRenderer> ().sprite = Spr ("test", 256, 256);
		testGo.GetComponent<Renderer> ().material = new Material ("Progress");
		testGo.AddComponent<test> ();
		WakeRoots ();
	}

	static void MainCamera ()
	{
		GameObject go = Root ("Main Camera");
		go.tag = "MainCamera";
		// At z -10 the camera sits in front of everything built at z 0.
		go.transform.position = new Vector3 (0, 0, -10);
		Camera camera = go.AddComponent<Camera> ();
		camera.orthographic = true;
		// An orthographic size of 5 gives a view 10 units high, which is what UiScale and the
		// layout constants assume.
		camera.orthographicSize = 5;
	}

	static void WakeRoots ()
	{
		// List order is creation order, so roots wake in the order Root was called.
		foreach (GameObject root in m_Roots)
			root.SetActive (true);
		m_Roots.Clear ();
	}

	// A scene root, asleep until WakeRoots.
	static GameObject Root (string name, bool ui = false)
	{
		// A plain GameObject starts with a Transform. Passing RectTransform at creation gives UI
		// objects one from the start.
		GameObject go = ui ? new GameObject (name, typeof(RectTransform)) : new GameObject (name);
		// Added inactive so that AddComponent calls on it do not run Awake until WakeRoots.
		go.SetActive (false);
		m_Roots.Add (go);
		return go;
	}

	static GameObject Child (string name, Transform parent, float x = 0, float y = 0, bool ui = false)
	{
		GameObject go = ui ? new GameObject (name, typeof(RectTransform)) : new GameObject (name);
		// Setting parent keeps the world transform. The local position and scale are then reset so
		// that x, y and sizes count in the parent's units, pixels under the canvas.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, 0);
		go.transform.localScale = Vector3.one;
		return go;
	}

	static Sprite Spr (string name, int w, int h, float pivotY = 0.5f)
	{
		// Pivot x is always centred. pivotY 0 puts the pivot on the bottom edge, as for the lands.
		// Pixels per unit keep the default of 100.
		Sprite sprite = Sprite.Create (new Texture2D (w, h), new Rect (0, 0, w, h), new Vector2 (0.5f, pivotY));
		sprite.name = name;
		return sprite;
	}

	static SpriteRenderer Sprite2D (string name, Transform parent, float x, float y, int w, int h, float pivotY = 0.5f)
	{
		SpriteRenderer renderer = Child (name, parent, x, y).AddComponent<SpriteRenderer> ();
		renderer.sprite = Spr (name, w, h, pivotY);
		return renderer;
	}

	static GameObject SkinLayer (string name, Transform parent, float x, float y, int w, int h, Skin.Type type)
	{
		GameObject go = Sprite2D (name, parent, x, y, w, h).gameObject;
		// CurType tells the Skin which weather sprite kind this layer takes.
		go.AddComponent<Skin> ().CurType = type;
		return go;
	}

	static BoxCollider2D Box (GameObject go, float w, float h, float offsetY, bool trigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (w, h);
		// Only a vertical offset is ever applied, so boxes stay centred horizontally on their
		// object.
		box.offset = new Vector2 (0, offsetY);
		box.isTrigger = trigger;
		return box;
	}

	static AudioSource Sound (string name, Transform parent, bool music = false)
	{
		AudioSource source = Child (name, parent).AddComponent<AudioSource> ();
		// 2205 samples at 22050 Hz make a mono clip 0.1 s long.
		source.clip = AudioClip.Create (name, 2205, 1, 22050, false);
		// Turning off playOnAwake keeps every source silent when its root wakes, so AudioManager
		// decides when music starts.
		source.playOnAwake = false;
		source.loop = music;
		return source;
	}

	// A ground prefab with one land: the land's solid box, its kinematic body, the "LandTrigger"
	// child on its top (0.05 above it, so a player standing there touches it), and the Left and Right markers at its top corners (scaled with it).
	static GameObject GroundPrefab (string name, Transform prefabs, GroundType type, GameObject redPoint)
	{
		GameObject go = Child (name, prefabs);
		Ground ground = go.AddComponent<Ground> ();
		ground.type = type;
		// Every ground prefab gets weight 10.
		ground.weight = 10;

		// pivotY 0 puts the land's pivot at its bottom, so the land covers 0 to 3.2 above the
		// ground's origin.
		SpriteRenderer landRenderer = Sprite2D ("Land", go.transform, 0, 0, LandPxW, LandPxH, 0);
		landRenderer.sprite.name = name + "Land";
		GameObject landGo = landRenderer.gameObject;
		// The offset of LandH / 2 (1.6) centres the 1.5 × 3.2 box on the bottom-pivoted sprite.
		Box (landGo, LandW, LandH, LandH / 2, false);
		// A kinematic body is not moved by gravity or by the player's hits, but still collides
		// with the player.
		landGo.AddComponent<Rigidbody2D> ().isKinematic = true;
		Land land = landGo.AddComponent<Land> ();
		land.Ground = go;
		land.RedPoint = redPoint;

		GameObject trigger = Child ("LandTrigger", landGo.transform, 0, LandH);
		// With a height of 0.2 and an offset of -0.05, the box spans from 0.15 below to 0.05 above
		// the land's top.
		Box (trigger, LandW, 0.2f, -0.05f, true);
		trigger.AddComponent<LandTrigger> ().Ground = ground;

		ground.Lands = new List<Land> { land };
		ground.Left = Child ("Left", landGo.transform, -LandW / 2, LandH).transform;
		// Both markers are children of the land, so they follow its scale and position, at ±0.75
		// at the top.
		ground.Right = Child ("Right", landGo.transform, LandW / 2, LandH).transform;
		return go;
	}

	// UI pieces, positions and sizes in canvas pixels
	static GameObject Ui (string name, Transform parent, float x, float y, float w, float h)
	{
		GameObject go = Child (name, parent, x, y, true);
		((RectTransform)go.transform).sizeDelta = new Vector2 (w, h);
		return go;
	}

	static GameObject Panel (string name, Transform canvas, bool active)
	{
		// Every panel fills the whole 1080 × 1920 canvas.
		GameObject go = Ui (name, canvas, 0, 0, 1080, 1920);
		go.SetActive (active);
		return go;
	}

	static Image Img (string name, Transform parent, float x, float y, float w, float h)
	{
		Image image = Ui (name, parent, x, y, w, h).AddComponent<Image> ();
		// The texture size is w and h cast to int. Fractional pixel sizes are truncated.
		image.sprite = Spr (name, (int)w, (int)h);
		return image;
	}

	static Button Btn (string name, Transform parent, float x, float y, float w = 160, float h = 160)
	{
		// The default size is a 160 px square.
		return Img (name, parent, x, y, w, h).gameObject.AddComponent<Button> ();
	}

	static Text Txt (string name, Transform parent, float x, float y, string text, int size)
	{
		// Every label is 600 px wide and 1.5 times its font size tall. For example, size 120 gives
		// a box 180 px high.
		Text label = Ui (name, parent, x, y, 600, size * 1.5f).AddComponent<Text> ();
		label.text = text;
		label.font = m_Font;
		label.fontSize = size;
		return label;
	}

	// A game-over main button: its background ("ButtonBg") and icon ("Icon") for the pop-in.
	static Button MainButton (string name, Transform parent)
	{
		// Always at (0, -250), the Circle's spot.
		Button button = Btn (name, parent, 0, -250, 300, 300);
		Img ("ButtonBg", button.transform, 0, 0, 300, 300);
		// Created last, so the icon draws over ButtonBg. PanelGameOver setup finds it by the name
		// Icon.
		Img ("Icon", button.transform, 0, 0, 200, 200);
		return button;
	}

	// The Chinese font PanelGameOver takes for its score labels.
	static void LocalizedFont (Text label)
	{
		// Adds one LanguageFont entry carrying the shared font.
		label.gameObject.AddComponent<LocalizatronText> ().FontsList.Add (new LocalizatronText.LanguageFont { Font = m_Font });
	}
}
