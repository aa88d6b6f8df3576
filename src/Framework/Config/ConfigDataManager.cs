using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>Config tables: Resources/Configs/&lt;Class&gt;.json, a JSON array of rows (public fields), cached; missing = empty.</summary>
public static class ConfigDataManager
{
	public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
	{
		IncludeFields = true,
		NumberHandling = JsonNumberHandling.AllowReadingFromString,
		ReadCommentHandling = JsonCommentHandling.Skip,
		AllowTrailingCommas = true,
	};

	private static readonly Dictionary<Type, object> cache = new Dictionary<Type, object>();

	public static List<T> GetConfig<T>() where T : ConfigDataBase
	{
		if (cache.TryGetValue(typeof(T), out object list)) return (List<T>)list;
		List<T> rows = Load<List<T>>(Config.configsJsonFileResourcePath + "/" + typeof(T).Name);
		cache[typeof(T)] = rows = rows ?? new List<T>();
		return rows;
	}

	/// <summary>A JSON text asset of Resources read as T; default when missing or bad (logged).</summary>
	public static T Load<T>(string path)
	{
		TextAsset text = Resources.Load<TextAsset>(path);
		if (text == null) return default(T);
		try { return JsonSerializer.Deserialize<T>(text.text, JsonOptions); }
		catch (Exception e) { Debug.LogError(path + ": " + e.Message); return default(T); }
	}
}
