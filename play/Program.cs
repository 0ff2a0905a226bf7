// The game's start: builds the scene, runs the engine stand-in's frame loop and takes the player's
// touches as typed commands, one a line (see README). The first argument names the platform.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		// Enum.Parse is case-sensitive and throws on a name outside RuntimePlatform, so a bad
		// first argument ends the program before anything loads.
		if (args.Length > 0) Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[0]);
		// Prefs load before the build, so scripts woken at its end already see the saved values.
		Host.LoadPrefs("PlayerPrefs.txt");
		Scene.Build();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) Command(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		PlayerPrefs.Save();
	}

	static void Command(string[] w)
	{
		if (w.Length == 0) return;
		Console.WriteLine("> " + string.Join(" ", w));
		float seconds;
		KeyCode key;
		// The verb and the word count form one key: "wait 0.5" gives "wait2", while "tap a b"
		// gives "tap3", matches no case and is reported unknown.
		switch (w[0] + w.Length)
		{
			case "wait2":
				// A number that doesn't parse breaks out of the switch to the unknown-command
				// message; the invariant culture takes a dot as the decimal mark.
				if (!float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) break;
				Host.Seconds(seconds);
				return;
			case "press2": Touch(w[1], Host.Press); return;
			case "release2": Touch(w[1], Host.Release); return;
			// Press and release happen within one frame, with no frame run between them.
			case "tap2": Touch(w[1], g => { Host.Press(g); Host.Release(g); }); return;
			case "touch1": Host.Touch(); return;
			case "key2":
				// Enum.TryParse also accepts a number such as "1", even one that names no KeyCode.
				if (!Enum.TryParse(w[1], out key)) break;
				Host.Key(key);
				return;
			case "hit3":
				GameObject a = GameObject.FindGameObjectWithTag(w[1]), b = GameObject.FindGameObjectWithTag(w[2]);
				if (a == null || b == null) Console.WriteLine("nothing tagged " + (a == null ? w[1] : w[2]) + " is active");
				else Host.Contact(a, b);
				return;
			case "show1":
				foreach (GameObject g in Host.Live().Where(g => g.GetComponent<TextMesh>() != null && Scene.OnScreen(g)))
					Console.WriteLine(g.name + ": " + g.GetComponent<TextMesh>().text + (g.GetComponent<TextMesh>().color.a == 0 ? " (faded out)" : ""));
				Console.WriteLine("buttons: " + string.Join(", ", Host.Live().Where(g => g.GetComponent<TouchButton>() != null && Scene.OnScreen(g)).Select(g => g.name)));
				return;
		}
		Console.WriteLine("unknown command: " + string.Join(" ", w));
	}

	static void Touch(string name, Action<GameObject> touch)
	{
		GameObject g = Scene.Find(name);
		if (g == null) Console.WriteLine("nothing named " + name + " on screen");
		else touch(g);
	}
}
