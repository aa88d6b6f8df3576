using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// Config tables: Resources/Configs/&lt;Class&gt;.json, a JSON array of rows whose keys are the public fields;
/// loaded once and cached; a missing table is an empty list.
/// </summary>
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
        object list;
        if (cache.TryGetValue(typeof(T), out list)) return (List<T>)list;
        List<T> rows = null;
        TextAsset text = Resources.Load<TextAsset>(Config.configsJsonFileResourcePath + "/" + typeof(T).Name);
        if (text != null)
        {
            try { rows = JsonSerializer.Deserialize<List<T>>(text.text, JsonOptions); }
            catch (Exception e) { Debug.LogError("Config " + typeof(T).Name + ": " + e.Message); }
        }
        rows = rows ?? new List<T>();
        cache[typeof(T)] = rows;
        return rows;
    }

    /// <summary>Forgets the loaded tables, so the next GetConfig reads them again.</summary>
    public static void Clear()
    {
        cache.Clear();
    }
}
