// Stand-in for the localisation package: Language.Get reads the key's text from Strings.txt, which
// ships with the game's code (src/) and is copied beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class Language
{
	static Dictionary<string, string> strings;

	public static string Get(string key)
	{
		if (strings == null)
			strings = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Strings.txt"))
				.Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim());
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}
}
