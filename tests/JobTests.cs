/*
 * Drives the game through each player-facing job, using only Play's helpers to tap, touch, press
 * keys, make contacts and advance the Host clock. Each test then checks objects on screen, saved
 * prefs and counts of log lines. Every test calls Start first, and most then tap start to enter a
 * game. Exact log counts check that a service or sound fires a set number of times, usually once.
 * Timed steps wait just long enough for a delayed effect to appear or end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of shared/JOBS.md, in its order.
public class JobTests : Play
{
	[Fact]
	public void StartUpLoadsTheSavedGameAndSlidesTheMenuIn()
	{
		// Prefs are written before Start so that the startup load reads them; Volume 0 is expected
		// to load as a muted listener with the sound icon hidden.
		PlayerPrefs.SetInt("GamesPlayed", 4);
		PlayerPrefs.SetInt("BestScore", 9);
		PlayerPrefs.SetInt("GemCount", 12);
		PlayerPrefs.SetInt("Volume", 0);
		// StoreItems holds 200 comma-separated entries, and here only index 1 is 2, the state that
		// buying item2 leaves in the shop test; monster2(Clone) is then expected on the menu.
		PlayerPrefs.SetString("StoreItems", string.Join(",", Enumerable.Range(0, 200).Select(i => i == 1 ? 2 : 0)));
		Start();
		Assert.Equal(new[] { "4", "9", "12" }, new[] { Text("gamesPlayed"), Text("best"), Text("gemCount") });
		Assert.Equal(0, AudioListener.volume);
		Assert.False(Shown("soundIcon"));
		Assert.True(Shown("title") && Shown("shop") && Shown("start") && Shown("monster2(Clone)"));
		// Each startup service must log exactly once, so a repeated connection or fetch during
		// start-up fails here.
		foreach (string line in new[] { "Google Play: connected", "immersive mode on", "Game Center: initialised", "store: connected", "analytics: tracking started", "ad: video default fetched" })
			Assert.Equal(1, Logged(line));
		// iTween fades set their end alpha at once, so 0.6 seconds later the prompt's blink has
		// flipped once and its alpha is the complement of the first reading, for example 0
		// becoming 1.
		float alpha = Scene.Find("touchToStart").GetComponent<TextMesh>().color.a;
		Host.Seconds(0.6f);
		Assert.Equal(1 - alpha, Scene.Find("touchToStart").GetComponent<TextMesh>().color.a);
	}

	[Fact]
	public void TheStartColliderStartsAGame()
	{
		Start();
		Tap("start");
		Host.Seconds(1);
		Assert.Equal("0", Text("score"));
		// A new game starts at score 0 with one ball and a single gem1, and the menu items are
		// gone.
		Assert.Equal(new[] { 1, 1 }, new[] { Count("ball"), Count("gem1") });
		Assert.False(Shown("title") || Shown("shop") || Shown("start"));
		Assert.Equal(1, Logged("ad: banner hidden"));
		// A second StartNewGame during a running game must not add a ball.
		SendToGame("StartNewGame");
		Assert.Equal(1, Count("ball"));
		GameOver();
		// Prefs start empty, so one finished game leaves GamesPlayed at 1.
		Assert.Equal(1, Pref("GamesPlayed"));
	}

	[Fact]
	public void FlippersGoUpWhileHeldAndDownOnceReleased()
	{
		Start();
		Rigidbody2D flipper = Scene.Find("leftFlipper").rigidbody2D;
		// Six frames hold five physics steps.
		Host.Press(Scene.Find("left"));
		// Before start, holding the left side takes 500 off the vertical velocity per step; after
		// start it adds 2500 per step, and release takes 500 per step. The three runs therefore
		// give -2500, +12500 and then a net +10000.
		float v = flipper.velocity.y;
		Host.Frames(6);
		Assert.Equal(v - 5 * 500, flipper.velocity.y);
		Tap("start");
		// Putting the flipper at the origin first means the held press is expected to leave it at
		// the fixed point checked below.
		flipper.transform.position = new Vector3(0, 0, 0);
		Host.Press(Scene.Find("left"));
		v = flipper.velocity.y;
		Host.Frames(6);
		Assert.Equal(v + 5 * 2500, flipper.velocity.y);
		Assert.Equal(new Vector3(-1.452f, -3.723f, 0), flipper.transform.position);
		Host.Release(Scene.Find("left"));
		Host.Frames(6);
		Assert.Equal(v + 5 * 2500 - 5 * 500, flipper.velocity.y);
	}

	[Fact]
	public void CollectingAGemScoresAndSpawnsTheNext()
	{
		Start();
		Tap("start");
		// Ten gems reach the score that brings bumper1; colorChange is logged only twice over
		// these ten, so it does not sound for every gem.
		Collect(10);
		Assert.Equal("10", Text("score"));
		Assert.Equal(0.06f, Scene.Find("score").GetComponent<TextMesh>().characterSize);
		Assert.True(Shown("plusOne(Clone)") && Shown("burst(Clone)") && Shown("bumper1"));
		Assert.Equal(1, Gems());
		Assert.Equal(2, Logged("sound: colorChange"));
		// The plusOne and burst effects are gone within 1.1 seconds.
		Host.Seconds(1.1f);
		Assert.False(Shown("plusOne(Clone)") || Shown("burst(Clone)"));
	}

	[Fact]
	public void AGemNotCollectedInTimeEndsTheGame()
	{
		Start();
		Tap("start");
		// The gem is taken one second in, and the game must still run 4.5 seconds later but be
		// over by 5.5, which brackets the time allowed before the next gem.
		Host.Seconds(1);
		Collect(1);
		Host.Seconds(4.5f);
		Assert.Equal(0, Logged("sound: gameOver"));
		Host.Seconds(1);
		Assert.Equal(1, Logged("sound: gameOver"));
		Assert.True(Shown("extraBallScreen(Clone)"));
	}

	[Fact]
	public void SpikesBurstTheLastBallAndEndTheGame()
	{
		Start();
		Tap("start");
		// With a single ball, spikes end the game at once: no ball is left, and half a second
		// later the extra-ball offer shows its watch button.
		Spikes();
		Assert.Equal(0, Count("ball"));
		Assert.True(Shown("burst(Clone)"));
		Assert.Equal(1, Logged("sound: ballbreak"));
		Host.Seconds(0.5f);
		Assert.True(Shown("watch"));
	}

	[Fact]
	public void GameOverShowsAndSavesTheScore()
	{
		Start();
		Tap("start");
		Collect(10);
		// With empty prefs any score beats the best, so 10 is a new highscore, and the ten gems
		// collected are added to GemCount.
		GameOver();
		Assert.Equal("10", Text("finalScore"));
		Assert.True(Shown("newHighscore"));
		Assert.False(Shown("bumper1"));
		Assert.Equal(0, Gems());
		Assert.Equal(new[] { 10, 1, 10 }, new[] { Pref("GemCount"), Pref("GamesPlayed"), Pref("BestScore") });
		Assert.Equal(new[] { 1, 1 }, new[] { Logged("Google Play: score 10 to pinball_leaderboard"), Logged("Google Play: achievement pinball_score10") });
		// Only the last banner entry matters: the score screen leaves the banner shown at the
		// bottom.
		Assert.Equal("ad: banner shown at bottom", Host.Log.Last(l => l.StartsWith("ad: banner")));
	}

	[Fact]
	public void AWatchedAdGivesAnExtraBallAfterATouch()
	{
		Start();
		Tap("start");
		Collect(2);
		Spikes();
		Host.Seconds(0.5f);
		// A watched ad holds the next ball until a touch, which restores one ball and one gem; the
		// score of 2 carries on, so one more gem makes 3.
		Tap("watch");
		Assert.False(Shown("watch"));
		Host.Seconds(1);
		Assert.Equal(0, Count("ball"));
		Host.Touch();
		Assert.Equal(new[] { 1, 1 }, new[] { Count("ball"), Gems() });
		Collect(1);
		Assert.Equal("3", Text("score"));
	}

	[Fact]
	public void AWatchedVideoGivesGems()
	{
		Start();
		Tap("start");
		Spikes();
		Host.Seconds(0.5f);
		// Fixing the seed before the score screen makes any random draw there the same on every
		// run.
		UnityEngine.Random.seed = 1;
		Tap("noThanks");
		Host.Seconds(1);
		Tap("video");
		Assert.Equal(25, Pref("GemCount"));
		Tap("menu");
		Host.Seconds(2);
		Assert.Equal("25", Text("gemCount"));
		Tap("shop");
		Host.Seconds(1.1f);
		// An incentivized ad closed early pays nothing: the shop still shows 25 gems and the
		// gameOver sound is logged once more.
		HZIncentivizedAd.closedEarly = true;
		int sounds = Logged("sound: gameOver");
		Tap("shopVideo");
		Assert.Equal("x 25", Text("shopGems"));
		Assert.Equal(sounds + 1, Logged("sound: gameOver"));
		Assert.Equal(3, Logged("ad: video default fetched"));
	}

	[Fact]
	public void MenuAndReplayFromTheScoreScreen()
	{
		Start();
		Tap("start");
		GameOver();
		// Replay starts a fresh game with one ball, one gem and the score back at 0.
		Tap("replay");
		Assert.Equal(new[] { 1, 1 }, new[] { Count("ball"), Gems() });
		Assert.Equal("0", Text("score"));
		GameOver();
		// Menu brings back start and shop after the two-second slide and removes the menu button.
		Tap("menu");
		Host.Seconds(2);
		Assert.True(Shown("start") && Shown("shop"));
		Assert.False(Shown("menu"));
	}

	[Fact]
	public void TheSoundButtonMutesAndUnmutes()
	{
		Start();
		Tap("sound");
		// Each tap toggles mute and stores it in Volume as 0 or 1.
		Assert.Equal(0, AudioListener.volume);
		Assert.False(Shown("soundIcon"));
		Assert.Equal(0, Pref("Volume"));
		Tap("sound");
		Assert.True(AudioListener.volume > 0 && Shown("soundIcon"));
		Assert.Equal(1, Pref("Volume"));
	}

	[Fact]
	public void SharingTheScoreSharesAScreenshot()
	{
		Start();
		Tap("start");
		Collect(2);
		GameOver();
		Tap("share");
		// The share button hides while the screenshot is taken and comes back after three frames;
		// exactly one share entry carries the score text and a 640x1136 image.
		Assert.False(Shown("share"));
		Host.Frames(3);
		Assert.Single(Host.Log, l => l.StartsWith("share: ") && l.Contains("| I just scored 2 points. Can you beat me? https://play.google.com/") && l.EndsWith("| image 640x1136"));
		Assert.True(Shown("share"));
	}

	[Fact]
	public void TheRateButtonOpensTheStorePage()
	{
		Start();
		Tap("rate");
		Assert.Equal(1, Logged("url: market://details?id="));
	}

	[Fact]
	public void BuyingAndPagingInTheShop()
	{
		// 120 gems pay for item2 at 100, leaving 20, which is too little for item1 at 50; after
		// the purchase StoreItems has 2 at index 1 and item2's price gem is hidden.
		PlayerPrefs.SetInt("GemCount", 120);
		Start();
		Tap("shop");
		Assert.Equal("x 120", Text("shopGems"));
		Assert.Equal(new[] { "x 50", "x 100", "x 150", "x 200" }, new[] { 1, 2, 3, 4 }.Select(i => Text("price" + i)));
		Tap("item2");
		Assert.Equal("x 20", Text("shopGems"));
		Assert.Equal(20, Pref("GemCount"));
		Assert.StartsWith("0,2,0,", PlayerPrefs.GetString("StoreItems"));
		Assert.False(Shown("priceGem2"));
		Assert.Equal(1, Logged("sound: buy on sounds2"));
		Assert.Equal(1, Logged("Google Play: achievement pinball_char1"));
		Tap("item1");
		Assert.Equal(1, Logged("sound: wrong"));
		// There are two pages: next shows page 2, whose first price is 250, and next again wraps
		// back to page 1.
		Tap("next");
		Assert.Equal(new[] { "2", "x 250" }, new[] { Text("page"), Text("price1") });
		Tap("next");
		Assert.Equal("1", Text("page"));
		Tap("closeShop");
		Host.Seconds(2);
		Assert.Equal("20", Text("gemCount"));
		Assert.True(Shown("start"));
		// Exactly one monster2(Clone) is live after the shop closes, so the menu does not spawn a
		// second copy.
		Assert.Single(Host.Live(), g => g.name == "monster2(Clone)");
	}

	[Fact]
	public void TheProButtonAsksTheStoreWhichAnswersUnpaid()
	{
		Start();
		Tap("pro");
		// The store answers not paid, so noAds stays, no pro label appears and IsPro stays 0; a
		// later restore finds nothing.
		Assert.Equal(1, Logged("store: purchase pro_version: not paid"));
		Assert.True(Shown("noAds"));
		Assert.False(Shown("proLabel"));
		Assert.Equal(0, Pref("IsPro"));
		SendToGame("Restore");
		Assert.Equal(1, Logged("store: restore purchases: nothing to restore"));
	}

	[Fact]
	public void LeaderboardsAndAchievementsShowOnGooglePlay()
	{
		Start();
		Tap("leaderboards");
		Tap("achievements");
		Assert.Equal(new[] { 1, 1 }, new[] { Logged("Google Play: leaderboards shown"), Logged("Google Play: achievements shown") });
	}

	[Fact]
	public void TheCrossPromotionButtonIsGoneForGood()
	{
		Start();
		Tap("crossPromo");
		Assert.Equal(1, Logged("url: market://details?id=com.telbetor.zigzaggame"));
		Assert.False(Shown("crossPromo"));
		// The pref set by the tap is carried across the Host.Clear that empties prefs, so the next
		// Start must again leave the button out.
		int clicked = Pref("ClickedZigZag");
		Host.Clear();
		PlayerPrefs.SetInt("ClickedZigZag", clicked);
		Start();
		Assert.False(Shown("crossPromo"));
	}

	[Fact]
	public void TheLikeButtonCallsTheActivityAndIsGoneForGood()
	{
		Start();
		Tap("start");
		GameOver();
		Tap("like");
		// Liking logs one call on the current Android activity, hides the button and sets its pref
		// to 1.
		Assert.Equal(1, Logged("Android: com.unity3d.player.UnityPlayer.currentActivity.FacebookAndroidLike()"));
		Assert.False(Shown("like"));
		Assert.Equal(1, Pref("FacebookLike"));
	}

	[Fact]
	public void TheBackKeyQuitsWhenPressedTwice()
	{
		Start();
		// A press counts in every frame, whether it holds a physics step or not.
		for (int i = 1; i <= 6; i++)
		{
			Host.Seconds(2.1f);
			Host.Key(KeyCode.Escape);
			Assert.Equal(i, Logged("toast: Press again to quit"));
		}
		// Presses 2.1 seconds apart each only show the toast, while a second press 1.5 seconds
		// after the first quits, so the confirm window ends between 1.5 and 2.1 seconds.
		Assert.False(Host.quit);
		Host.Seconds(1.5f);
		Host.Key(KeyCode.Escape);
		Assert.True(Host.quit);
	}

	[Fact]
	public void TheFpsCounterShowsTheAverage()
	{
		Start();
		Assert.Equal("60.00 FPS", Text("fps"));
	}

	[Fact]
	public void MenuItemsAlignToTheScreenEdges()
	{
		Start();
		// edge is the world x of the screen's left side; soundSlot sits on it and shopSlot on its
		// mirror. Both are back in place 0.6 seconds after being moved to the origin, so alignment
		// is reapplied during play, not only at start.
		float edge = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		Transform left = Scene.Find("soundSlot").transform, right = Scene.Find("shopSlot").transform;
		Assert.Equal(new[] { edge, -edge }, new[] { left.position.x, right.position.x });
		left.position = right.position = new Vector3(0, 0, 0);
		Host.Seconds(0.6f);
		Assert.Equal(new[] { edge, -edge }, new[] { left.position.x, right.position.x });
	}

	[Fact]
	public void RotatingObjectsTurnByDegreesASecond()
	{
		Start();
		Transform icon = Scene.Find("gemIcon").transform;
		float z = icon.eulerAngles.z;
		Host.Seconds(1);
		// The icon turns 90 degrees in one second, compared to two decimal places.
		Assert.Equal(90, icon.eulerAngles.z - z, 2);
	}

	[Fact]
	public void FontGlyphsArePrecached()
	{
		Start();
		// The font's requested characters are exactly "+1".
		Assert.Equal("+1", Scene.Find("fps").GetComponent<PrecacheFont>().theFont.requested);
	}

	[Fact]
	public void SoundsPlayTheirClipsAndThePitchRises()
	{
		Start();
		Tap("start");
		// Each sound line names its clip, source, volume and pitch; pitch starts at 1.00 and is
		// higher after gems, 1.05 at five gems and 1.15 by the game over.
		Assert.Equal(1, Logged("sound: button2 on sounds2 (volume 0.5, pitch 1.00)"));
		Collect(5);
		Assert.Equal(1, Logged("sound: colorChange on sounds (volume 0.4, pitch 1.05)"));
		Spikes();
		Assert.Equal(1, Logged("sound: gameOver on sounds (volume 0.4, pitch 1.15)"));
	}

	[Fact]
	public void BannersAndInterstitialsFollowTheGame()
	{
		Start();
		Assert.Equal(1, Logged("ad: banner shown"));
		Tap("start");
		Assert.Equal(1, Logged("ad: banner hidden"));
		GameOver();
		Tap("replay");
		GameOver();
		// Two game overs reached by replay show no interstitial; the third, in a game begun from
		// the menu, shows one.
		Assert.Equal(0, Logged("ad: interstitial shown"));
		Tap("menu");
		Host.Seconds(2);
		Tap("start");
		GameOver();
		Assert.Equal(1, Logged("ad: interstitial shown"));
		// Shown at start, at each game over's offer and score screen, and again on replay and menu.
		Assert.Equal(new[] { 2, 9 }, new[] { Logged("ad: banner removed"), Logged("ad: banner shown") });
	}
}
