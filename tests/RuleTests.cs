/*
 * Checks the thresholds, limits and branches behind the jobs: score levels for bumpers, gems and
 * balls, the single extra-ball offer, the best-score and rating rules, shop paging and equipping,
 * pro status, the pitch cap, back-key timing and the iPhone services. Each test drives the game
 * only through Play's helpers and asserts on scene objects, prefs and log counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on, related cases grouped.
public class RuleTests : Play
{
	[Fact]
	public void GemsBumpersAndExtraBallsFollowTheScore()
	{
		Start();
		Tap("start");
		// Running totals: 9 gems give no bumper, 10 bumper1, 14 neither bumper2 nor bumper3, 15
		// both, 19 one gem and one ball, 20 two of each, 21 one gem, 44 two balls, 45 three, 49
		// still three, 50 four, 199 one gem3 and no gem1, and 200 three gem3.
		Collect(9);
		Assert.False(Shown("bumper1"));
		Collect(1);
		Assert.True(Shown("bumper1"));
		Collect(4);
		Assert.False(Shown("bumper2") || Shown("bumper3"));
		Collect(1);
		Assert.True(Shown("bumper2") && Shown("bumper3"));
		Collect(4);
		Assert.Equal(new[] { 1, 1 }, new[] { Gems(), Count("ball") });
		Collect(1);
		Assert.Equal(new[] { 2, 2 }, new[] { Gems(), Count("ball") });
		Collect(1);
		Assert.Equal(1, Gems());
		Collect(23);
		Assert.Equal(2, Count("ball"));
		Collect(1);
		Assert.Equal(3, Count("ball"));
		Collect(4);
		Assert.Equal(3, Count("ball"));
		Collect(1);
		Assert.Equal(4, Count("ball"));
		Collect(149);
		Assert.Equal(new[] { 0, 1 }, new[] { Count("gem1"), Count("gem3") });
		Collect(1);
		Assert.Equal(3, Count("gem3"));
	}

	[Fact]
	public void SpikesTakeOneOfSeveralBallsAndANewGameHasOneBall()
	{
		Start();
		Tap("start");
		// Twenty gems give two balls, so spikes take one without ending the game; later a
		// five-second wait ends it, and the replayed game has one ball again, so spikes bring the
		// extra-ball offer.
		Collect(20);
		Spikes();
		Host.Seconds(0.5f);
		Assert.Equal(new[] { 0, 1 }, new[] { Logged("sound: gameOver"), Count("ball") });
		Collect(25);
		Host.Seconds(5);
		Tap("noThanks");
		Host.Seconds(2);
		Tap("replay");
		Spikes();
		Host.Seconds(0.5f);
		Assert.True(Shown("watch"));
	}

	[Fact]
	public void OnlyANewBestIsAHighscoreAndOnlyAScoreIsSent()
	{
		PlayerPrefs.SetInt("BestScore", 5);
		Start();
		Tap("start");
		GameOver();
		Assert.False(Shown("newHighscore"));
		Assert.Equal(5, Pref("BestScore"));
		// A score of 0 is not sent at all, while a score of 4 is sent even though it is below the
		// best of 5, which stays.
		Assert.Equal(0, Logged("Google Play: score"));
		Tap("replay");
		Collect(4);
		GameOver();
		Assert.False(Shown("newHighscore"));
		Assert.Equal(new[] { 5, 1 }, new[] { Pref("BestScore"), Logged("Google Play: score 4") });
	}

	[Fact]
	public void TheRatingPopupComesAfterFiftyUntilRatedOrDeclined()
	{
		Start();
		// The REMIND and DECLINED games each show the popup and the third shows none, two in all.
		// After a clear, 50 gems are not enough, 51 bring it once, and a RATED answer stops it.
		foreach (MNDialogResult answer in new[] { MNDialogResult.REMIND, MNDialogResult.DECLINED, MNDialogResult.RATED })
		{
			MobileNativeRateUs.answer = answer;
			Tap(Shown("start") ? "start" : "replay");
			Collect(51);
			GameOver();
		}
		Assert.Equal(2, Logged("popup: "));
		Host.Clear();
		Start();
		MobileNativeRateUs.answer = MNDialogResult.RATED;
		Tap("start");
		Collect(50);
		GameOver();
		Tap("replay");
		Collect(51);
		GameOver();
		Tap("replay");
		Collect(51);
		GameOver();
		Assert.Equal(1, Logged("popup: "));
	}

	[Fact]
	public void TheExtraBallIsOfferedOnceAndAnAdClosedEarlyEndsTheGame()
	{
		Start();
		Tap("start");
		Spikes();
		Host.Seconds(0.5f);
		Tap("watch");
		Host.Touch();
		// After the ad's ball, spikes go straight to the score screen; with closedEarly the
		// watched ad also ends the game, and both games count in GamesPlayed.
		Spikes();
		Host.Seconds(1);
		Assert.True(Shown("replay"));
		Tap("replay");
		Host.Seconds(2);
		HZIncentivizedAd.closedEarly = true;
		Spikes();
		Host.Seconds(0.5f);
		Tap("watch");
		Host.Seconds(1);
		Assert.True(Shown("replay"));
		Assert.Equal(2, Pref("GamesPlayed"));
	}

	[Fact]
	public void TheShopWrapsPagesAndKeepsOneItemEquipped()
	{
		// 300 gems pay exactly for item1 at 50, item2 at 100 and item3 at 150, leaving 0 so item4
		// fails. A StartNewGame sent while the shop is open adds no ball, and prev from page 1
		// wraps to page 2.
		PlayerPrefs.SetInt("GemCount", 300);
		Start();
		Tap("shop");
		SendToGame("StartNewGame");
		Assert.Equal(0, Count("ball"));
		Tap("prev");
		Assert.Equal("2", Text("page"));
		Tap("next");
		Tap("item1");
		Tap("item2");
		Assert.StartsWith("1,2,0,0,", PlayerPrefs.GetString("StoreItems"));
		// Tapping an owned item equips it at no cost: the equipped item is 2 and other owned items
		// are 1.
		Tap("item1");
		Assert.StartsWith("2,1,0,0,", PlayerPrefs.GetString("StoreItems"));
		Tap("item3");
		Tap("item4");
		Assert.StartsWith("1,1,2,0,", PlayerPrefs.GetString("StoreItems"));
		Assert.Equal(new[] { 0, 1 }, new[] { Pref("GemCount"), Logged("sound: wrong") });
	}

	[Fact]
	public void AProPurchaseTurnsAdsOffNowAndAtTheNextStart()
	{
		Start();
		SA_Singleton<UM_InAppPurchaseManager>.instance.paid.Add("pro_version");
		Tap("pro");
		Assert.True(Shown("proLabel"));
		Assert.False(Shown("noAds"));
		Tap("start");
		GameOver();
		// Once pro is bought, only the startup banner is ever shown; a later start with IsPro set
		// shows no banner, and three games bring no interstitial.
		Assert.Equal(new[] { 1, 1 }, new[] { Pref("IsPro"), Logged("ad: banner shown") });
		Host.Clear();
		PlayerPrefs.SetInt("IsPro", 1);
		Start();
		Assert.True(Shown("proLabel"));
		for (int i = 0; i < 3; i++)
		{
			Tap(Shown("start") ? "start" : "replay");
			GameOver();
		}
		Assert.Equal(new[] { 0, 0 }, new[] { Logged("ad: banner shown"), Logged("ad: interstitial") });
	}

	[Fact]
	public void ThePitchStopsAtTwo()
	{
		Start();
		Tap("start");
		Collect(125);
		// The last five characters of each colorChange line are its pitch, and every entry after
		// the twentieth reads 2.05.
		var pitches = Host.Log.Where(l => l.StartsWith("sound: colorChange")).Select(l => l.Substring(l.Length - 5));
		Assert.Equal(new[] { "2.05)" }, pitches.Skip(20).Distinct());
	}

	[Fact]
	public void TheBackKeyAfterTwoSecondsAsksAgain()
	{
		Start();
		Host.Key(KeyCode.Escape);
		Host.Seconds(2.1f);
		Host.Key(KeyCode.Escape);
		Assert.False(Host.quit);
		// After 2.1 seconds the first press no longer counts, so the second press asks again.
		Assert.Equal(2, Logged("toast: Press again to quit"));
	}

	[Fact]
	public void OnIPhoneGameCenterAndTheAppStoreServe()
	{
		// On IPhonePlayer the rate link, leaderboards, score, achievement and share link go to the
		// App Store and Game Center, and Google Play gets no score.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Start();
		Tap("rate");
		Tap("leaderboards");
		Tap("start");
		Collect(10);
		GameOver();
		Tap("share");
		Host.Frames(3);
		Assert.Equal(1, Logged("url: https://itunes.apple.com/app/"));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Logged("Game Center: leaderboards shown"), Logged("Game Center: score 10"), Logged("Game Center: achievement pinball_score10") });
		Assert.Single(Host.Log, l => l.StartsWith("share: ") && l.Contains(" 10 points. Can you beat me? https://itunes.apple.com/app/"));
		Assert.Equal(0, Logged("Google Play: score"));
	}
}
