// Stand-in for the game's level analytics wrapper: each event is logged.
using UnityEngine;

public static class BAManager
{
    public static void BeginLevel(int levelID)
    {
        Debug.Log("BAManager.BeginLevel " + levelID);
    }

    public static void EndLevel(int levelID, bool isPass, float useTime)
    {
        Debug.Log("BAManager.EndLevel " + levelID + " " + isPass + " " + useTime);
    }
}
