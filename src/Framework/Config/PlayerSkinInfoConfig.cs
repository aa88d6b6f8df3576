using System;

/// <summary>
/// A role skin and how it unlocks: unlockCoinType star / diamond / ad / ShareLikeAward / levelGemstonePiece
/// (levelMapType and unlockLevel name the level whose pass unlocks it), with unlockNumber.
/// </summary>
[Serializable]
public class PlayerSkinInfoConfig : ConfigDataBase
{
    public int id;
    public string name;
    public string iconPath;
    public int unlockNumber;
    public string unlockCoinType;
    public string levelMapType;
    public int unlockLevel;
}
