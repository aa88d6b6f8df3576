using UnityEngine;

/// <summary>One level of a map: id (0-based), time limit in seconds, start and end positions.</summary>
[System.Serializable]
public class LevelMapModelInfo
{
	public int mapID;
	public float levelTimeLimit = 60f;
	public Vector3 startPos, endPos;
}
