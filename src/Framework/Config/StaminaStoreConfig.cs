using System;

/// <summary>
/// A stamina store offer: goodsNumber stamina for costNum diamonds.
/// </summary>
[Serializable]
public class StaminaStoreConfig : ConfigDataBase
{
    public int id;
    public string iconPath;
    public int goodsNumber;
    public int costNum;
}
