/*
 * Each map type's level list is loaded on the first request and cached, so later calls reuse it.
 * GetMapLevelData returns the first level whose mapID matches, or the element type's default when
 * none does.
 */
using System.Collections.Generic;

/// <summary>The levels of each map type: Resources/MapData/levels_&lt;LevelMapType&gt;.json.</summary>
public class LevelMapController : Singleton<LevelMapController>
{
	private readonly Dictionary<LevelMapType, List<LevelMapModelInfo>> levels = new Dictionary<LevelMapType, List<LevelMapModelInfo>>();

	public int GetLevelCount(LevelMapType levelMapType) => GetLevels(levelMapType).Count;

	public LevelMapModelInfo GetMapLevelData(LevelMapType levelMapType, int mapID) => GetLevels(levelMapType).Find(l => l.mapID == mapID);

	private List<LevelMapModelInfo> GetLevels(LevelMapType levelMapType)
	{
		if (!levels.TryGetValue(levelMapType, out List<LevelMapModelInfo> list))
			levels[levelMapType] = list = ConfigDataManager.Load<List<LevelMapModelInfo>>("MapData/levels_" + levelMapType);
		return list;
	}
}
