/// <summary>Base of the config table rows (one row of Resources/Configs/&lt;Class&gt;.json).</summary>
[System.Serializable]
public class ConfigDataBase { }
