using System;
using UnityEngine;

/// <summary>
/// One level of a map: its id (0-based), its time limit in seconds, where the player starts and where the end is.
/// </summary>
[Serializable]
public class LevelMapModelInfo
{
    public int mapID;
    public float levelTimeLimit = 60f;
    public Vector3 startPos;
    public Vector3 endPos;
}
