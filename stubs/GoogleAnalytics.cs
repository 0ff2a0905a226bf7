// Stand-in for the Google Analytics plug-in: tracking only prints.
using UnityEngine;

public static class GoogleAnalytics
{
	public static void StartTracking() { Host.Print("analytics: tracking started"); }
}
