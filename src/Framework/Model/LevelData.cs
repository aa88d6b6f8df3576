using System;

/// <summary>
/// The player's state of one level: lock, pass, stars and best time (hundredths of a second).
/// </summary>
[Serializable]
public class LevelData
{
    public int levelID;
    public bool isLock = true;
    public bool isPass;
    public int getStarNum;
    public int useTime;

    public override string ToString()
    {
        return "Level " + levelID + (isLock ? " locked" : isPass ? " passed " + getStarNum + "* " + useTime : " open");
    }
}
