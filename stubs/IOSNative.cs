// Stand-in for the iOS plug-in: Game Center and the App Store's restore, which restores nothing here.
using UnityEngine;

public class IOSInAppPurchaseManager : SA_Singleton<IOSInAppPurchaseManager>
{
	public void restorePurchases() { Host.Print("store: restore purchases: nothing to restore"); }
}

public static class GameCenterManager
{
	public static bool IsInitialized;

	/// <summary>
	/// Marks Game Center initialised at once; the real one waits for the player's sign-in.
	/// </summary>
	public static void init()
	{
		IsInitialized = true;
		Host.Print("Game Center: initialised");
	}

	public static void ReportScore(long score, string leaderboardId) { Host.Print("Game Center: score " + score + " to " + leaderboardId); }
	public static void SubmitAchievement(float percent, string achievementId) { Host.Print("Game Center: achievement " + achievementId + " " + percent + "%"); }
	public static void ShowLeaderboards() { Host.Print("Game Center: leaderboards shown"); }
	public static void ShowAchievements() { Host.Print("Game Center: achievements shown"); }
}
