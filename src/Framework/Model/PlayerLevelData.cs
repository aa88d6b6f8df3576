using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's level records per map type (index = levelID, the first level open from the start), kept in
/// a JSON file under Application.persistentDataPath/Config.playerMapLevelDataPath.
/// </summary>
public class PlayerLevelData
{
    public Dictionary<LevelMapType, List<LevelData>> playerlevelMes = new Dictionary<LevelMapType, List<LevelData>>();

    public static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, Config.playerMapLevelDataPath + ".json"); }
    }

    /// <summary>The saved records, or fresh ones; each map gets as many levels as LevelMapController has.</summary>
    public static PlayerLevelData LoadPlayerLevelDataFromLocal()
    {
        PlayerLevelData data = new PlayerLevelData();
        try
        {
            if (File.Exists(FilePath))
            {
                var saved = JsonSerializer.Deserialize<Dictionary<string, List<LevelData>>>(File.ReadAllText(FilePath), ConfigDataManager.JsonOptions);
                foreach (var pair in saved)
                {
                    LevelMapType type;
                    if (Enum.TryParse(pair.Key, out type) && pair.Value != null) data.playerlevelMes[type] = pair.Value;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("PlayerLevelData load: " + e.Message);
        }
        foreach (LevelMapType type in Enum.GetValues(typeof(LevelMapType)))
            data.Complete(type);
        return data;
    }

    public void SavePlayerLevelDataToLocal()
    {
        var saved = new Dictionary<string, List<LevelData>>();
        foreach (var pair in playerlevelMes) saved[pair.Key.ToString()] = pair.Value;
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, JsonSerializer.Serialize(saved, ConfigDataManager.JsonOptions));
    }

    public LevelData GetLevelDataFromLists(List<LevelData> levelDataList, int levelID)
    {
        return levelDataList == null ? null : levelDataList.Find(l => l.levelID == levelID);
    }

    /// <summary>The open level with the highest id, or null.</summary>
    public LevelData GetUnlockTopLevelData(LevelMapType levelMapType)
    {
        LevelData top = null;
        foreach (LevelData l in Levels(levelMapType))
            if (!l.isLock && (top == null || l.levelID > top.levelID)) top = l;
        return top;
    }

    public int GetPlayerHaveStarNumber(LevelMapType levelMapType)
    {
        int stars = 0;
        foreach (LevelData l in Levels(levelMapType)) stars += l.getStarNum;
        return stars;
    }

    /// <summary>
    /// Keeps the better result (more stars, then less time); true when the record is broken (a first pass
    /// counts as a record).
    /// </summary>
    public bool ReplacePlayerLevelData(LevelMapType levelMapType, LevelData levelData)
    {
        List<LevelData> list = Levels(levelMapType);
        LevelData old = GetLevelDataFromLists(list, levelData.levelID);
        if (old == null)
        {
            list.Add(old = new LevelData { levelID = levelData.levelID });
            list.Sort((a, b) => a.levelID.CompareTo(b.levelID));
        }
        old.isLock = false;
        bool better = !old.isPass || levelData.getStarNum > old.getStarNum
            || (levelData.getStarNum == old.getStarNum && levelData.useTime < old.useTime);
        if (!levelData.isPass || !better) return false;
        old.isPass = true;
        old.getStarNum = levelData.getStarNum;
        old.useTime = levelData.useTime;
        return true;
    }

    /// <summary>Stars the map must hold to open a level by passing the one before: StarsPerLevel (GameValueConfig
    /// unlockLevelNeedStar, default 2) per level before it; short of them the level is bought with diamonds.</summary>
    public static int StarsToUnlock(int levelID)
    {
        GameValueConfig c = GALMETOR.Utils.GetItemFromFieldValue(ConfigDataManager.GetConfig<GameValueConfig>(), "key", "unlockLevelNeedStar");
        return levelID * (c == null ? 2 : c.value);
    }

    /// <summary>Opens the first locked level that follows a passed one when the map's stars reach StarsToUnlock and
    /// gives it; null when there is none.</summary>
    public LevelData UnlockNextLevelUseStarNumber(LevelMapType levelMapType)
    {
        List<LevelData> list = Levels(levelMapType);
        for (int i = 1; i < list.Count; i++)
        {
            if (list[i].isLock && list[i - 1].isPass && GetPlayerHaveStarNumber(levelMapType) >= StarsToUnlock(list[i].levelID))
            {
                list[i].isLock = false;
                return list[i];
            }
        }
        return null;
    }

    /// <summary>Opens a level (bought with diamonds).</summary>
    public void UnlockLevel(LevelMapType levelMapType, int levelID)
    {
        LevelData l = GetLevelDataFromLists(Levels(levelMapType), levelID);
        if (l != null) l.isLock = false;
    }

    private List<LevelData> Levels(LevelMapType levelMapType)
    {
        Complete(levelMapType);
        return playerlevelMes[levelMapType];
    }

    private void Complete(LevelMapType type)
    {
        List<LevelData> list;
        if (!playerlevelMes.TryGetValue(type, out list) || list == null)
            playerlevelMes[type] = list = new List<LevelData>();
        int count = LevelMapController.Instance.GetLevelCount(type);
        for (int i = list.Count; i < count; i++)
            list.Add(new LevelData { levelID = i, isLock = i > 0 });
        if (list.Count > 0) list[0].isLock = false;
    }
}
