/// <summary>A trail effect and how it unlocks (as PlayerSkinInfoConfig).</summary>
[System.Serializable]
public class PlayerTrailInfoConfig : ConfigDataBase
{
	public int id, unlockNumber, unlockLevel;
	public string iconPath, unlockCoinType, levelMapType;
}
