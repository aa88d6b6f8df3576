/// <summary>A head icon the player can choose (Resources/Configs/PlayerHeadIconConfig.json).</summary>
[System.Serializable]
public class PlayerHeadIconConfig : ConfigDataBase
{
	public int id;
	public string iconPath;
}
