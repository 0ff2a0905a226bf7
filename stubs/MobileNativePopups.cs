// Stand-in for the native popups plug-in: the rating dialog prints and answers with the player's choice.
using System;
using UnityEngine;

public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeRateUs
{
	// The player's answer to the dialog: REMIND unless a test sets another.
	public static MNDialogResult answer = MNDialogResult.REMIND;

	public event Action<MNDialogResult> OnComplete = delegate { };
	readonly string title, message;
	string appleId, androidUrl;

	public MobileNativeRateUs(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	public void SetAppleId(string id) { appleId = id; }
	public void SetAndroidAppUrl(string url) { androidUrl = url; }

	public void Start()
	{
		Host.Print("popup: " + title + " | " + message + " | " + (Application.platform == RuntimePlatform.IPhonePlayer ? appleId : androidUrl) + " -> " + answer);
		OnComplete(answer);
	}
}
