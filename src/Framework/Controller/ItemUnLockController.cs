/// <summary>
/// Unlocks the skins and trails that a level pass earns (unlockCoinType "levelGemstonePiece" naming the
/// passed level) and sets GameRuntimeData.unlockItem to the first one newly unlocked (null when none).
/// </summary>
public class ItemUnLockController : Singleton<ItemUnLockController>
{
    public const string LevelPassCoinType = "levelGemstonePiece";

    public void LevelPassCondition()
    {
        GameRuntimeData.unlockItem = null;
        LevelData result = GameRuntimeData.levalResultData;
        if (result == null || !result.isPass) return;
        string mapType = GameRuntimeData.levelMapType.ToString();
        PlayerPartUnlockDataController parts = PlayerPartUnlockDataController.Instance;
        foreach (PlayerSkinInfoConfig c in ConfigDataManager.GetConfig<PlayerSkinInfoConfig>())
            if (c.unlockCoinType == LevelPassCoinType && c.levelMapType == mapType && c.unlockLevel == result.levelID)
                Give(parts, PlayerPartType.RoleSkin, c.id);
        foreach (PlayerTrailInfoConfig c in ConfigDataManager.GetConfig<PlayerTrailInfoConfig>())
            if (c.unlockCoinType == LevelPassCoinType && c.levelMapType == mapType && c.unlockLevel == result.levelID)
                Give(parts, PlayerPartType.TrailEffect, c.id);
    }

    private static void Give(PlayerPartUnlockDataController parts, PlayerPartType type, int id)
    {
        if (parts.IsUnlock(type, id)) return;
        parts.Unlock(type, id);
        if (GameRuntimeData.unlockItem == null)
            GameRuntimeData.unlockItem = new UnlockCondition { playerPartType = type, id = id };
    }
}
