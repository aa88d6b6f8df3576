using UnityEngine;

/// <summary>Creates and keeps the player objects of the characters.</summary>
public static class MultiplayerObjectManager
{
    public static int GetSavePlayerID() { return 0; }
    public static GameObject GetPlayerObject(int playerID, bool flag = false) { return null; }
    public static GameObject ChangePlayerObject(int playerID, bool isUnlock = true) { return null; }
    public static void DestoryPlayer(int playerID) { }
}
