/// <summary>A stamina store offer: goodsNumber stamina for costNum diamonds.</summary>
[System.Serializable]
public class StaminaStoreConfig : ConfigDataBase
{
	public int goodsNumber, costNum;
	public string iconPath;
}
