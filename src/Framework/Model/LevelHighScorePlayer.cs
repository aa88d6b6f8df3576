/// <summary>The top player of a level and its time (hundredths of a second).</summary>
public class LevelHighScorePlayer
{
	public string id, nickName, headIcon;
	public int timeCost, levelID;
}
