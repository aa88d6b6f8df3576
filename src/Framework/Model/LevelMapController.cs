using System.Collections.Generic;

/// <summary>The levels of each map type: Resources/MapData/levels_&lt;LevelMapType&gt;.json, else 20 (forest) or 10 levels of 60 seconds.</summary>
public class LevelMapController : Singleton<LevelMapController>
{
	private readonly Dictionary<LevelMapType, List<LevelMapModelInfo>> levels = new Dictionary<LevelMapType, List<LevelMapModelInfo>>();

	public int GetLevelCount(LevelMapType levelMapType) => GetLevels(levelMapType).Count;

	public LevelMapModelInfo GetMapLevelData(LevelMapType levelMapType, int mapID) => GetLevels(levelMapType).Find(l => l.mapID == mapID);

	private List<LevelMapModelInfo> GetLevels(LevelMapType levelMapType)
	{
		if (levels.TryGetValue(levelMapType, out List<LevelMapModelInfo> list)) return list;
		list = ConfigDataManager.Load<List<LevelMapModelInfo>>("MapData/levels_" + levelMapType);
		if (list == null)
		{
			list = new List<LevelMapModelInfo>();
			for (int i = 0; i < (levelMapType == LevelMapType.TraditionalForest ? 20 : 10); i++)
				list.Add(new LevelMapModelInfo { mapID = i });
		}
		return levels[levelMapType] = list;
	}
}
