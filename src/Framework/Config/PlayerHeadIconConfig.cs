using System;

/// <summary>
/// A head icon the player can choose (Resources/Configs/PlayerHeadIconConfig.json).
/// </summary>
[Serializable]
public class PlayerHeadIconConfig : ConfigDataBase
{
    public int id;
    public string iconPath;
    public string unlockCoinType;
    public int unlockNumber;
}
