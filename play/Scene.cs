// The game's scene, built in code as the engine would load it from the scene file: every object the
// scripts' fields name, wired through those fields. Art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;

public static class Scene
{
	public static void Build()
	{
		// Host.Load holds back Awake and OnEnable until Make has returned, so every script wakes
		// with all its fields already wired, and Start follows on the first frame.
		Host.Load(Make);
	}

	// An active object the player can see and touch: on the camera's screen.
	public static GameObject Find(string name)
	{
		// Searches in creation order, so when two visible objects share a name the one made first
		// wins; prefabs and inactive objects never match.
		return Host.Live().FirstOrDefault(g => g.name == name && OnScreen(g));
	}

	public static bool OnScreen(GameObject g)
	{
		Camera cam = Camera.main;
		// With orthographicSize 5 and the 640x1136 screen, h = 5.01 and w = 5.01 * 640 / 1136 ≈
		// 2.82, so a point counts as visible within 2.82 across and 5.01 up or down from the
		// camera; the extra 0.01 keeps points exactly on the edge visible.
		float h = cam.orthographicSize + 0.01f, w = h * Screen.width / Screen.height;
		Vector3 p = g.transform.position - cam.transform.position;
		return Math.Abs(p.x) <= w && Math.Abs(p.y) <= h;
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		var g = new GameObject(name);
		// The parent is set before the position because setting it keeps the world position;
		// assigning localPosition afterwards makes x and y relative to the parent.
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		// During Host.Load an inactive object is skipped when scripts wake, so its scripts get
		// Awake only once something activates it.
		g.SetActive(active);
		return g;
	}

	static TextMesh Text(string name, string text, Transform parent, float x, float y, bool active = true)
	{
		TextMesh t = Make(name, parent, x, y, active).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	static SpriteRenderer Sprite(string name, Transform parent = null, float x = 0, float y = 0)
	{
		return Make(name, parent, x, y).AddComponent<SpriteRenderer>();
	}

	/// <summary>
	/// A null release sends nothing on lift, and a null target makes the button message its own
	/// scripts, which the shop's item and scroll buttons depend on.
	/// </summary>
	static GameObject Button(string name, GameObject target, string press, Transform parent, float x, float y, bool active = true, string release = null)
	{
		GameObject g = Make(name, parent, x, y, active);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Collider2D>();
		TouchButton b = g.AddComponent<TouchButton>();
		b.target = target;
		b.pressMessage = press;
		b.releaseMessage = release;
		return g;
	}

	// A place for an item that the scripts move to their own local (0,0): an edge slot is aligned to
	// the screen's side.
	static Transform Slot(string name, Transform parent, float x, float y, int edge = 0)
	{
		GameObject g = Make(name + "Slot", parent, x, y);
		if (edge != 0) g.AddComponent<MenuItemAlign>().alignRight = edge > 0;
		return g.transform;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static Color C(float r, float g, float b)
	{
		return new Color(r, g, b);
	}

	/// <summary>
	/// Runs as Host.Load's build, so the order here doesn't decide which script wakes first, but it
	/// does decide the order in which Live, Find and the tag lookups meet objects.
	/// </summary>
	static void Make()
	{
		GameObject cam = Make("Main Camera", null, 0, 0);
		// Camera.main finds the camera by this tag, and OnScreen measures from it.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		// The pool name matches the key Spikes uses with PoolManager.Pools.
		Make("MainPool").AddComponent<SpawnPool>().poolName = "MainPool";

		GameObject sounds2 = Make("sounds2");
		sounds2.AddComponent<AudioSource>();
		SoundController sub = sounds2.AddComponent<SoundController>();
		sub.buySound = Clip("buy");
		sub.buttonSound = Clip("button");
		sub.buttonSound2 = Clip("button2");
		sub.wrongSound = Clip("wrong");
		// Only this controller carries the SoundController tag, so a tag lookup finds it and never
		// sounds2, which is reached through subSoundC.
		GameObject sounds = Make("sounds");
		sounds.tag = "SoundController";
		sounds.AddComponent<AudioSource>();
		SoundController soundC = sounds.AddComponent<SoundController>();
		soundC.subSoundC = sub;
		soundC.moveSound = Clip("move");
		soundC.gemSound = Clip("gem");
		soundC.colorSound = Clip("colorChange");
		soundC.highscoreSound = Clip("highScore");
		soundC.gameOverSound = Clip("gameOver");
		soundC.bounceSound = Clip("bounce");
		soundC.ballBreakSound = Clip("ballbreak");
		soundC.extraBallSound = Clip("extraBall");

		GameObject fps = Text("fps", "", null, -2, 4.7f).gameObject;
		fps.AddComponent<HUDFPS>().text = fps.GetComponent<TextMesh>();
		PrecacheFont precache = fps.AddComponent<PrecacheFont>();
		precache.theFont = new Font { name = "font" };
		precache.size = 40;

		// Templates, spawned from the pool or instantiated.
		GameObject burst = Make("burst");
		burst.AddComponent<DestroyParticle>().waitTime = 1;
		GameObject plusOne = Make("plusOne");
		PlusFive plus = plusOne.AddComponent<PlusFive>();
		plus.textM = plusOne.AddComponent<SpriteRenderer>();
		plus.newC = C(1, 1, 1);
		GameObject ball = Make("ball");
		ball.tag = "ball";
		ball.AddComponent<SpriteRenderer>();
		ball.AddComponent<Collider2D>();
		ball.AddComponent<Rigidbody2D>();
		var gems = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Each gem's tag equals its name, gem1 to gem3, so "hit" can name them; waitTime falls
			// from 5 to 3 as i goes from 0 to 2.
			gems[i] = Make("gem" + (i + 1));
			gems[i].tag = gems[i].name;
			gems[i].AddComponent<Collider2D>();
			GemScript gem = gems[i].AddComponent<GemScript>();
			gem.waitTime = 5 - i;
			gem.explosion = burst;
			gem.plusOne = plusOne;
			gem.trailR = gems[i].AddComponent<TrailRenderer>();
			gem.spriteR = Sprite("gemSprite", gems[i].transform);
			gem.sprites = new[] { new Sprite { name = "gem" } };
		}
		GameObject extraBall = Make("extraBallScreen", null, 0, 0.5f);
		extraBall.AddComponent<ExtraBallScreen>();
		Text("extraBallText", "Watch a video for an extra ball?", extraBall.transform, 0, 1);
		Button("watch", extraBall, "WatchAd", extraBall.transform, -1, -1);
		Button("noThanks", extraBall, "NoExtraBall", extraBall.transform, 1, -1);
		var monsters = new GameObject[8];
		for (int i = 0; i < 8; i++) monsters[i] = Sprite("monster" + (i + 1)).gameObject;
		// Marking these trees as prefabs keeps them and all their children out of Live, Find and
		// waking; a copy made by Instantiate starts unmarked and so joins the scene, such as a
		// whole extra-ball screen with its two buttons.
		foreach (GameObject t in new[] { burst, plusOne, ball, extraBall }.Concat(gems).Concat(monsters)) Host.Prefab(t);

		GameObject controller = Make("GameController");
		// ExtraBallScreen and Spikes look these scripts up by this tag and take the first object
		// carrying it.
		controller.tag = "GameController";
		GameController game = controller.AddComponent<GameController>();
		BillingScript billing = controller.AddComponent<BillingScript>();
		controller.AddComponent<AdScript>();

		game.soundC = soundC;
		game.mainScreen = Make("mainScreen");
		game.bgObjects1 = new[] { Sprite("bg1", null, 0, 2) };
		game.bgObjects2 = new[] { Sprite("bg2", null, 0, -2) };
		game.colors1 = new[] { C(0.2f, 0.3f, 0.8f), C(0.8f, 0.2f, 0.3f), C(0.2f, 0.7f, 0.3f) };
		game.colors2 = new[] { C(0.1f, 0.2f, 0.5f), C(0.5f, 0.1f, 0.2f), C(0.1f, 0.4f, 0.2f) };
		game.leftFlipper = Make("leftFlipper", null, -1.452f, -3.723f);
		game.leftFlipper.AddComponent<Rigidbody2D>();
		game.rightFlipper = Make("rightFlipper", null, 1.452f, -3.723f);
		game.rightFlipper.AddComponent<Rigidbody2D>();
		game.flipPower = 2500;
		// Holding the left button sends FlippingLeft to the controller and lifting it sends
		// StoppedFlippingLeft; the right button does the same for the right side.
		Button("left", controller, "FlippingLeft", null, -1.4f, -4.5f, true, "StoppedFlippingLeft");
		Button("right", controller, "FlippingRight", null, 1.4f, -4.5f, true, "StoppedFlippingRight");
		// At y = -4.9 the spikes sit just inside the visible height of 5.01, and their tag lets
		// "hit ball spikes" reach Spikes, which reacts only to an object tagged ball.
		GameObject spikes = Make("spikes", null, 0, -4.9f);
		spikes.tag = "spikes";
		spikes.AddComponent<Collider2D>();
		spikes.AddComponent<Spikes>();
		game.bumpers = new[] { Make("bumper1", null, 0, 1, false), Make("bumper2", null, -1.5f, 0, false), Make("bumper3", null, 1.5f, 0, false) };
		game.playerBall = ball;
		game.playerSpawnPos = new[] { new Vector3(-1.5f, 3, 0), new Vector3(1.5f, 3, 0) };
		game.gems = gems;
		game.spawnPositions = new[] { -2f, 2f, -2.5f, 3f };
		game.playerExplosion = burst;
		game.extraBallScreen = extraBall;
		game.scoreText = Text("score", "0", null, 0, 3.8f, false);

		// The main menu; the scripts slide its parts in and out.
		game.titleGO = Sprite("title").gameObject;
		billing.proLabel = Text("proLabel", "PRO", game.titleGO.transform, 1.5f, -0.4f, false).gameObject;
		game.zigZagButton = Button("crossPromo", controller, "ZigZagButtonPressed", game.titleGO.transform, 0, 1.5f);
		// Each group sits at its slot's origin, so moving the slot carries the group; these slots
		// have no edge and so get no alignment.
		game.gemCountGO = Make("gemCountGroup", Slot("gemCount", null, -1.2f, 3.2f));
		game.gemCountText = Text("gemCount", "0", game.gemCountGO.transform, 0.3f, 0);
		Sprite("gemIcon", game.gemCountGO.transform).gameObject.AddComponent<Rotate>().rotation = new Vector3(0, 0, 90);
		game.gamesPlayedGO = Make("gamesPlayedGroup", Slot("gamesPlayed", null, 1.2f, 3.2f));
		game.gamesPlayedText = Text("gamesPlayed", "0", game.gamesPlayedGO.transform, 0, 0);
		game.bestScoreText = Text("best", "0", game.gamesPlayedGO.transform, 0, -0.5f);
		// The pro button sits at its right-aligned slot's origin, and its NO ADS label is a child
		// 0.3 below it.
		GameObject pro = Button("pro", controller, "ProVersion", Slot("pro", null, 0, -2.2f, 1), 0, 0);
		billing.noAdsLabel = Text("noAds", "NO ADS", pro.transform, 0, -0.3f).gameObject;
		GameObject sound = Button("sound", controller, "SoundOnOff", Slot("sound", null, 0, -1, -1), 0, 0);
		game.volumeGO = Sprite("soundIcon", sound.transform).gameObject;
		game.shopGO = Make("shop");
		game.menuButtons = new[] {
			sound,
			Button("shop", controller, "ShowShop", Slot("shop", null, 0, -1, 1), 0, 0),
			Button("rate", controller, "RateBtn", Slot("rate", null, 0, -2.2f, -1), 0, 0),
			pro,
			Button("leaderboards", controller, "Leaderboards", Slot("leaderboards", null, 0, -3.4f, -1), 0, 0),
			Button("achievements", controller, "Achievements", Slot("achievements", null, 0, -3.4f, 1), 0, 0),
		};
		// Built inactive, so touching start reports nothing on screen until something activates
		// it.
		game.startCollider = Button("start", controller, "StartNewGame", null, 0, 0, false);
		game.touchToStartGO = Text("touchToStart", "TOUCH TO START", null, 0, -0.5f, false).gameObject;
		game.touchToStartGO.AddComponent<FadeAlpha>();
		game.restoreButton = Button("restore", controller, "Restore", null, 0, -4.3f);
		game.facebookBtn = Button("like", controller, "FacebookLike", null, 2, 4.2f, false);
		game.videoAdButton = Button("video", controller, "ShowVideoAdForCoins", null, 0, -3.3f, false);

		// The score screen; item 4 is left out of the shared screenshot.
		game.scoreScreen = Make("scoreScreen", null, 0, 0, false);
		Transform screen = game.scoreScreen.transform;
		GameObject panel = Make("scorePanel", Slot("scorePanel", screen, 0, 2));
		game.scoreGameOverText = Text("finalScore", "0", panel.transform, 0, 0);
		game.newHighscoreGO = Text("newHighscore", "NEW HIGHSCORE", panel.transform, 0, 0.8f, false).gameObject;
		game.highscoreBGs = new[] { Sprite("scoreBg1", panel.transform), Sprite("scoreBg2", panel.transform, 0, -0.5f) };
		game.highscoreBGcolors = new[] { C(0.3f, 0.3f, 0.3f), C(1, 0.8f, 0.2f) };
		game.scoreScreenItems = new[] {
			panel,
			Text("scoreLabel", "SCORE", Slot("scoreLabel", screen, 0, 3), 0, 0).gameObject,
			Button("menu", controller, "ShowMenu", Slot("menu", screen, -1.2f, -1), 0, 0),
			Button("replay", controller, "InstantNewGame", Slot("replay", screen, 1.2f, -1), 0, 0),
			Button("share", controller, "ShareScore", Slot("share", screen, 0, -2.2f), 0, 0),
		};
		// Each item is parked at local (8, 0, -8); x = 8 is past the visible half-width of about
		// 2.82, so even with the screen active the items stay off screen until they are moved
		// back.
		foreach (GameObject item in game.scoreScreenItems) item.transform.localPosition = new Vector3(8, 0, -8);

		// The shop; it hides itself once started.
		GameObject shopGO = game.shopGO;
		MonsterShop shop = shopGO.AddComponent<MonsterShop>();
		Transform s = shopGO.transform;
		shop.gemsText = Text("shopGems", "x 0", s, 0, 3.8f);
		shop.pageCount = Text("page", "1", s, 0, -3);
		shop.monsters = monsters;
		shop.prices = new[] { 50, 100, 150, 200, 250, 300, 400, 500 };
		shop.monsterList = new List<GameObject>();
		shop.buttons = new StoreButton[4];
		for (int i = 0; i < 4; i++)
		{
			// The items form a 2x2 grid: i % 2 picks the column (-1.2 or 1.2) and i < 2 the row
			// (1.5 or -0.8), so item3 lands at (-1.2, -0.8); with no target, PurchaseItem goes to
			// the item's own StoreButton.
			GameObject item = Button("item" + (i + 1), null, "PurchaseItem", s, i % 2 == 0 ? -1.2f : 1.2f, i < 2 ? 1.5f : -0.8f);
			StoreButton b = shop.buttons[i] = item.AddComponent<StoreButton>();
			b.shopC = shop;
			b.bgSprite = item.GetComponent<SpriteRenderer>();
			b.buttonColors = new[] { C(1, 1, 1), C(0.6f, 0.8f, 1), C(0.4f, 1, 0.4f) };
			b.priceText = Text("price" + (i + 1), "", item.transform, 0, -0.8f);
			b.gemSprite = Sprite("priceGem" + (i + 1), item.transform, -0.5f, -0.8f).gameObject;
		}
		for (int i = 0; i < 2; i++)
		{
			// i = 0 makes prev on the left with isLeftBtn set, and i = 1 makes next on the right;
			// both message their own ShopScrollButton on press and on release.
			GameObject g = Button(i == 0 ? "prev" : "next", null, "Pressed", s, i == 0 ? -1.2f : 1.2f, -3, true, "Released");
			ShopScrollButton scroll = g.AddComponent<ShopScrollButton>();
			scroll.isLeftBtn = i == 0;
			scroll.shopC = shop;
			scroll.colors = new[] { C(0.7f, 0.7f, 0.7f), C(1, 1, 1) };
		}
		// CloseShop goes to the shop object, not to the controller.
		Button("closeShop", shopGO, "CloseShop", s, 2, 4.2f);
		shop.videoAdButton = Button("shopVideo", shopGO, "ShowVideoAdForCoins", s, 0, -4.2f, false);
	}
}
