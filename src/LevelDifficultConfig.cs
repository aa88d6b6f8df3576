/*
 * Serializable config row with an integer key, target level and description.
 */
using System;

[Serializable]
public class LevelDifficultConfig:ConfigDataBase
{
    public int toLevel;
    public int key;
    public string describe;
}
