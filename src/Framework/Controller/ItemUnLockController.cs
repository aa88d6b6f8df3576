/// <summary>Unlocks the skins and trails a level pass earns ("levelGemstonePiece"); GameRuntimeData.unlockItem = the first new one.</summary>
public class ItemUnLockController : Singleton<ItemUnLockController>
{
	public void LevelPassCondition()
	{
		// The unlock item is cleared first, so a missing or failed result never leaves a previous
		// level's unlock item behind.
		GameRuntimeData.unlockItem = null;
		LevelData result = GameRuntimeData.levalResultData;
		if (result == null || !result.isPass) return;
		string mapType = GameRuntimeData.levelMapType.ToString();
		foreach (PlayerSkinInfoConfig c in ConfigDataManager.GetConfig<PlayerSkinInfoConfig>())
			Give(c.unlockCoinType, c.levelMapType, c.unlockLevel, PlayerPartType.RoleSkin, c.id, mapType, result.levelID);
		foreach (PlayerTrailInfoConfig c in ConfigDataManager.GetConfig<PlayerTrailInfoConfig>())
			Give(c.unlockCoinType, c.levelMapType, c.unlockLevel, PlayerPartType.TrailEffect, c.id, mapType, result.levelID);
	}

	private static void Give(string coinType, string levelMapType, int level, PlayerPartType type, int id, string mapType, int passed)
	{
		PlayerPartUnlockDataController parts = PlayerPartUnlockDataController.Instance;
		// A row unlocks only when four conditions hold: its cost type is levelGemstonePiece, its
		// map type string equals the current map's, its unlockLevel equals the passed level ID,
		// and it is not already open. For example, a skin with unlockLevel 5 on the current map
		// opens when level 5 is passed.
		if (coinType != "levelGemstonePiece" || levelMapType != mapType || level != passed || parts.IsUnlock(type, id)) return;
		parts.Unlock(type, id);
		// Skins are scanned before trails, so when both unlock, the recorded item is the first new
		// skin.
		if (GameRuntimeData.unlockItem == null) GameRuntimeData.unlockItem = new UnlockCondition { playerPartType = type, id = id };
	}
}
