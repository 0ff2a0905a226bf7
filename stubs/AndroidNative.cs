// Stand-in for the Android plug-in: Google Play games services, toasts and immersive mode.
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	GPConnectionState current = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState state { get { return instance.current; } }

	/// <summary>
	/// Connects at once here; the real plug-in connects asynchronously through a Google sign-in.
	/// </summary>
	public void connect()
	{
		current = GPConnectionState.STATE_CONNECTED;
		Host.Print("Google Play: connected");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public void SubmitScore(string leaderboardId, long score) { Host.Print("Google Play: score " + score + " to " + leaderboardId); }
	public void reportAchievement(string achievementId) { Host.Print("Google Play: achievement " + achievementId); }
	public void showLeaderBoardsUI() { Host.Print("Google Play: leaderboards shown"); }
	public void showAchievementsUI() { Host.Print("Google Play: achievements shown"); }
}

public static class AndroidToast
{
	public static void ShowToastNotification(string text) { Host.Print("toast: " + text); }
}

public static class AN_ImmersiveModeProxy
{
	public static void enableImmersiveMode() { Host.Print("immersive mode on"); }
}
