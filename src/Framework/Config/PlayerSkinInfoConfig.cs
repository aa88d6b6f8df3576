/// <summary>A role skin: unlockCoinType star / diamond / ad / ShareLikeAward / levelGemstonePiece (the pass of levelMapType's unlockLevel).</summary>
[System.Serializable]
public class PlayerSkinInfoConfig : ConfigDataBase
{
	public int id, unlockNumber, unlockLevel;
	public string iconPath, unlockCoinType, levelMapType;
}
