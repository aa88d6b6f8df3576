using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Localised UI texts: Resources/Configs/UILangLocal.json, one object {"key": "text with {0}"}; an unknown key
/// shows the key itself.
/// </summary>
public static class UILangLocalManager
{
    public const string TablePath = "Configs/UILangLocal";
    private static Dictionary<string, string> table;

    public static string GetText(string key, params object[] args)
    {
        if (key == null) return string.Empty;
        if (table == null) Load();
        string text;
        if (!table.TryGetValue(key, out text)) text = key;
        if (args == null || args.Length == 0) return text;
        try { return string.Format(text, args); }
        catch (FormatException) { return text; }
    }

    private static void Load()
    {
        table = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>(TablePath);
        if (asset == null) return;
        try { table = JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text) ?? table; }
        catch (Exception e) { Debug.LogError("UILangLocal: " + e.Message); }
    }
}
