/*
 * The table loads on the first GetText call and is then kept. If no table loads, an empty one is
 * used, so every key shows itself. Arguments are formatted into the text.
 */
using System;
using System.Collections.Generic;

/// <summary>Localised UI texts: Resources/Configs/UILangLocal.json, {"key": "text with {0}"}; an unknown key shows itself.</summary>
public static class UILangLocalManager
{
	private static Dictionary<string, string> table;

	public static string GetText(string key, params object[] args)
	{
		if (key == null) return string.Empty;
		if (table == null) table = ConfigDataManager.Load<Dictionary<string, string>>("Configs/UILangLocal") ?? new Dictionary<string, string>();
		if (!table.TryGetValue(key, out string text)) text = key;
		if (args == null || args.Length == 0) return text;
		// For example, "Level {0}" with 3 gives "Level 3". A placeholder with no matching
		// argument, such as "{1}" with one argument, throws FormatException, and the unformatted
		// text is returned.
		try { return string.Format(text, args); }
		catch (FormatException) { return text; }
	}
}
