/// <summary>One level of a map: id (0-based) and time limit in seconds.</summary>
[System.Serializable]
public class LevelMapModelInfo
{
	public int mapID;
	public float levelTimeLimit = 60f;
}
