using System;

/// <summary>
/// A trail effect and how it unlocks (same unlock fields as PlayerSkinInfoConfig).
/// </summary>
[Serializable]
public class PlayerTrailInfoConfig : ConfigDataBase
{
    public int id;
    public string name;
    public string iconPath;
    public int unlockNumber;
    public string unlockCoinType;
    public string levelMapType;
    public int unlockLevel;
}
