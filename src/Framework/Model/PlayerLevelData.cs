using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>The player's level records per map type (index = levelID, the first open), kept in a JSON file under persistentDataPath.</summary>
public class PlayerLevelData
{
	public Dictionary<LevelMapType, List<LevelData>> playerlevelMes = new Dictionary<LevelMapType, List<LevelData>>();

	public static string FilePath => Path.Combine(Application.persistentDataPath, Config.playerMapLevelDataPath + ".json");

	/// <summary>The saved records, or fresh ones; each map gets as many levels as LevelMapController has.</summary>
	public static PlayerLevelData LoadPlayerLevelDataFromLocal()
	{
		PlayerLevelData data = new PlayerLevelData();
		try
		{
			if (File.Exists(FilePath))
				foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, List<LevelData>>>(File.ReadAllText(FilePath), ConfigDataManager.JsonOptions))
					if (Enum.TryParse(pair.Key, out LevelMapType type) && pair.Value != null) data.playerlevelMes[type] = pair.Value;
		}
		catch (Exception e) { Debug.LogError("PlayerLevelData load: " + e.Message); }
		foreach (LevelMapType type in Enum.GetValues(typeof(LevelMapType))) data.Levels(type);
		return data;
	}

	/// <summary>Keeps the changed records and tells their readers (UpdatePlayerLevelData).</summary>
	public void SavePlayerLevelDataToLocal()
	{
		var saved = new Dictionary<string, List<LevelData>>();
		foreach (var pair in playerlevelMes) saved[pair.Key.ToString()] = pair.Value;
		Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
		File.WriteAllText(FilePath, JsonSerializer.Serialize(saved, ConfigDataManager.JsonOptions));
		GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerLevelData);
	}

	public LevelData GetLevelDataFromLists(List<LevelData> levelDataList, int levelID) => levelDataList.Find(l => l.levelID == levelID);

	public LevelData GetUnlockTopLevelData(LevelMapType levelMapType) => Levels(levelMapType).FindLast(l => !l.isLock);

	public int GetPlayerHaveStarNumber(LevelMapType levelMapType)
	{
		int stars = 0;
		foreach (LevelData l in Levels(levelMapType)) stars += l.getStarNum;
		return stars;
	}

	/// <summary>Keeps the better result (more stars, then less time); true when the record is broken (a first pass counts).</summary>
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

	/// <summary>Opens the first locked level after a passed one when the map holds GameValueConfig unlockLevelNeedStar stars
	/// per level before it (short of them it is bought with diamonds); null when none.</summary>
	public LevelData UnlockNextLevelUseStarNumber(LevelMapType levelMapType)
	{
		List<LevelData> list = Levels(levelMapType);
		int needStar = GALMETOR.Utils.GetItemFromFieldValue(ConfigDataManager.GetConfig<GameValueConfig>(), "key", "unlockLevelNeedStar").value;
		for (int i = 1; i < list.Count; i++)
		{
			if (list[i].isLock && list[i - 1].isPass && GetPlayerHaveStarNumber(levelMapType) >= list[i].levelID * needStar)
			{
				list[i].isLock = false;
				return list[i];
			}
		}
		return null;
	}

	public void UnlockLevel(LevelMapType levelMapType, int levelID)
	{
		LevelData l = GetLevelDataFromLists(Levels(levelMapType), levelID);
		if (l != null) l.isLock = false;
	}

	/// <summary>The map's records, completed up to LevelMapController's level count.</summary>
	private List<LevelData> Levels(LevelMapType type)
	{
		if (!playerlevelMes.TryGetValue(type, out List<LevelData> list))
			playerlevelMes[type] = list = new List<LevelData>();
		for (int i = list.Count; i < LevelMapController.Instance.GetLevelCount(type); i++)
			list.Add(new LevelData { levelID = i, isLock = i > 0 });
		if (list.Count > 0) list[0].isLock = false;
		return list;
	}
}
