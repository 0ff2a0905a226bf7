// Stand-in for CryptoPlayerPrefs and CryptoPlayerPrefsX (encrypted stored prefs): kept in PlayerPrefs, plainly.
using System.Linq;
using UnityEngine;

public static class CryptoPlayerPrefs
{
	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
}

public static class CryptoPlayerPrefsX
{
	public static int[] GetIntArray(string key, int defaultValue, int size)
	{
		string s = PlayerPrefs.GetString(key, "");
		return s == "" ? Enumerable.Repeat(defaultValue, size).ToArray() : s.Split(',').Select(int.Parse).ToArray();
	}

	public static void SetIntArray(string key, int[] value) { PlayerPrefs.SetString(key, string.Join(",", value)); }
}
