using UnityEngine;

/// <summary>One recorded operation of a run: when, what, and the player's speed, position and angle then.</summary>
[System.Serializable]
public class OperationRecord
{
	public float currentTime;
	public OperaType operaType;
	public Vector3 speed, pos, angle;
}
