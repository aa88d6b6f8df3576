using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates and keeps the player objects of the skins (view Prefabs/Player/player_&lt;id&gt;, else the first skin's view)
/// and the saved skin (PlayerPrefs "SavePlayerID", default the first skin); each wears the saved trail ("useTrailID").
/// </summary>
public static class MultiplayerObjectManager
{
    public const string SaveKey = "SavePlayerID";
    public const string ViewPath = "Prefabs/Player/player_";
    private static readonly Dictionary<int, GameObject> players = new Dictionary<int, GameObject>();

    private static int FirstID()
    {
        List<PlayerSkinInfoConfig> skins = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
        return skins.Count > 0 ? skins[0].id : 0;
    }

    public static int GetSavePlayerID()
    {
        return PlayerPrefs.GetInt(SaveKey, FirstID());
    }

    /// <summary>The kept object of that skin; with create, a new one when there is none.</summary>
    public static GameObject GetPlayerObject(int playerID, bool create = false)
    {
        GameObject go;
        if (players.TryGetValue(playerID, out go) && go) return go;
        return create ? CreatePlayer(playerID) : null;
    }

    /// <summary>Replaces the kept player objects by a new one of that skin; an unlocked skin becomes the saved one.</summary>
    public static GameObject ChangePlayerObject(int playerID, bool isUnlock = true)
    {
        foreach (GameObject old in players.Values)
            if (old) Object.Destroy(old);
        players.Clear();
        if (isUnlock) PlayerPrefs.SetInt(SaveKey, playerID);
        return CreatePlayer(playerID);
    }

    public static void DestoryPlayer(int playerID)
    {
        GameObject go;
        if (players.TryGetValue(playerID, out go) && go) Object.Destroy(go);
        players.Remove(playerID);
    }

    private static GameObject CreatePlayer(int playerID)
    {
        string path = ViewPath + playerID;
        if (Resources.Load<TextAsset>(path) == null) path = ViewPath + FirstID();
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(path));
        go.name = "player_" + playerID;
        go.GetComponentInChildren<Player>().ChangeTrail(PlayerPrefs.GetInt("useTrailID", 0).ToString("00"));
        players[playerID] = go;
        return go;
    }
}
