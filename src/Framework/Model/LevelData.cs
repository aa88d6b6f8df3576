/// <summary>The player's state of one level: lock, pass, stars and best time (hundredths of a second).</summary>
[System.Serializable]
public class LevelData
{
	public int levelID;
	public bool isLock = true;
	public bool isPass;
	public int getStarNum;
	public int useTime;
}
