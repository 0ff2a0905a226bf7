// Stand-in for the Heyzap ads SDK: video (incentivized), banner and interstitial ads, with no network.
// A fetched video stays available until shown; a test may say the viewer closes it early.
using System.Collections.Generic;
using UnityEngine;

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	public static bool closedEarly;
	static readonly List<string> loaded = new List<string>();
	static AdDisplayListener listener;

	/// <summary>
	/// Here fetch makes the tag available at once without calling the listener; the Heyzap SDK
	/// fetches over the network and later reports "available" or "fetch_failed".
	/// </summary>
	public static void fetch(string tag)
	{
		if (!loaded.Contains(tag)) loaded.Add(tag);
		Host.Print("ad: video " + tag + " fetched");
	}

	public static bool isAvailable(string tag) { return loaded.Contains(tag); }

	public static void setDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

	public static void show(string tag)
	{
		if (!loaded.Remove(tag))
		{
			Host.Print("ad: no video " + tag + " loaded");
			listener("failed", tag);
			return;
		}
		Host.Print("ad: video " + tag + (closedEarly ? " closed early" : " watched to the end"));
		listener("show", tag);
		listener(closedEarly ? "incentivized_result_incomplete" : "incentivized_result_complete", tag);
		listener("hide", tag);
	}

	internal static void Reset()
	{
		loaded.Clear();
		listener = null;
		closedEarly = false;
	}
}

public static class HZBannerAd
{
	public const string POSITION_BOTTOM = "bottom";
	public static void show(string position) { Host.Print("ad: banner shown at " + position); }
	public static void hide() { Host.Print("ad: banner hidden"); }
	public static void destroy() { Host.Print("ad: banner removed"); }
}

public static class HZInterstitialAd
{
	public static void show() { Host.Print("ad: interstitial shown"); }
}
