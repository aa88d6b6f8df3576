using System;
using UnityEngine;

/// <summary>
/// One recorded operation of a run: when, what, and the player's speed, position and angle at that time.
/// </summary>
[Serializable]
public class OperationRecord
{
    public float currentTime;
    public OperaType operaType;
    public Vector3 speed;
    public Vector3 pos;
    public Vector3 angle;
}
