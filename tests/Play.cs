/*
 * Base class for the test classes. The constructor clears the Host engine before each test, and
 * Dispose fails the test if any log line starts with "exception". The helpers turn taps, contacts
 * and waits into Host calls and read back objects by name or tag, texts, prefs and log counts.
 * Tests run one at a time because they share the static Host, Scene and PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a cleared engine and empty prefs and plays through the scene that play/ builds.
public abstract class Play : IDisposable
{
	protected Play() { Host.Clear(); }

	public void Dispose() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("exception")); }

	protected static void Start()
	{
		Scene.Build();
		Host.Seconds(1.5f);
	}

	protected static void Tap(string name)
	{
		GameObject g = Scene.Find(name);
		// A missing object fails with its name instead of a press on null.
		Assert.True(g != null, name + " is not on screen");
		Host.Press(g);
		Host.Release(g);
	}

	protected static string Text(string name) { return Scene.Find(name).GetComponent<TextMesh>().text; }
	protected static bool Shown(string name) { return Scene.Find(name) != null; }
	protected static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }
	protected static int Gems() { return Count("gem1") + Count("gem2") + Count("gem3"); }
	protected static int Logged(string start) { return Host.Log.Count(l => l.StartsWith(start)); }
	protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
	protected static void SendToGame(string message) { GameObject.FindGameObjectWithTag("GameController").SendMessage(message); }

	protected static void Collect(int gems)
	{
		// Each contact uses the first gem present, trying the tags gem1, gem2 and gem3 in that
		// order.
		for (int i = 0; i < gems; i++)
			Host.Contact(GameObject.FindGameObjectWithTag("ball"), new[] { "gem1", "gem2", "gem3" }.Select(GameObject.FindGameObjectWithTag).First(g => g != null));
	}

	protected static void Spikes() { Host.Contact(GameObject.FindGameObjectWithTag("ball"), GameObject.FindGameObjectWithTag("spikes")); }

	// Loses every ball and declines the extra ball when it is offered: the score screen comes.
	protected static void GameOver()
	{
		while (Count("ball") > 0) Spikes();
		// Half a second brings the extra-ball offer, if there is one, and two more seconds bring
		// the score screen.
		Host.Seconds(0.5f);
		if (Shown("noThanks")) Tap("noThanks");
		Host.Seconds(2);
	}
}
