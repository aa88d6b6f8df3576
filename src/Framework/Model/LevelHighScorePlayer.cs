/// <summary>
/// The top player of a level: who, with which head icon, in how much time (hundredths of a second).
/// </summary>
public class LevelHighScorePlayer
{
    public string id;
    public string nickName;
    public string headIcon;
    public int timeCost;
    public int levelID;
}
