using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The levels of each map type: Resources/MapData/levels_&lt;LevelMapType&gt;.json (a JSON array of
/// LevelMapModelInfo rows) when present, else DefaultLevelCount levels of 60 seconds.
/// </summary>
public class LevelMapController : Singleton<LevelMapController>
{
    private readonly Dictionary<LevelMapType, List<LevelMapModelInfo>> levels = new Dictionary<LevelMapType, List<LevelMapModelInfo>>();

    public static int DefaultLevelCount(LevelMapType levelMapType)
    {
        return levelMapType == LevelMapType.TraditionalForest ? 20 : 10;
    }

    /// <summary>Number of levels of the map type (the single place that says how many levels there are).</summary>
    public int GetLevelCount(LevelMapType levelMapType)
    {
        return GetLevels(levelMapType).Count;
    }

    /// <summary>The level of that id, or null when the map has no such level.</summary>
    public LevelMapModelInfo GetMapLevelData(LevelMapType levelMapType, int mapID)
    {
        return GetLevels(levelMapType).Find(l => l.mapID == mapID);
    }

    private List<LevelMapModelInfo> GetLevels(LevelMapType levelMapType)
    {
        List<LevelMapModelInfo> list;
        if (levels.TryGetValue(levelMapType, out list)) return list;
        TextAsset text = Resources.Load<TextAsset>("MapData/levels_" + levelMapType);
        if (text != null)
        {
            try { list = JsonSerializer.Deserialize<List<LevelMapModelInfo>>(text.text, ConfigDataManager.JsonOptions); }
            catch (Exception e) { Debug.LogError("MapData " + levelMapType + ": " + e.Message); }
        }
        if (list == null)
        {
            list = new List<LevelMapModelInfo>();
            for (int i = 0; i < DefaultLevelCount(levelMapType); i++)
                list.Add(new LevelMapModelInfo { mapID = i, levelTimeLimit = 60f });
        }
        levels[levelMapType] = list;
        return list;
    }
}
