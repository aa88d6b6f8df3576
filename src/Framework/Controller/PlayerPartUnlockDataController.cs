using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which head icons, skins and trails the player has unlocked (PlayerPrefs "PartUnlock_&lt;type&gt;_&lt;id&gt;");
/// the first row of each config table is unlocked from the start.
/// </summary>
public class PlayerPartUnlockDataController : Singleton<PlayerPartUnlockDataController>
{
    public const string KeyPrefix = "PartUnlock_";

    public bool IsUnlock(PlayerPartType partType, int id)
    {
        return id == FirstId(partType) || PlayerPrefs.GetInt(Key(partType, id), 0) == 1;
    }

    public void Unlock(PlayerPartType partType, int id)
    {
        PlayerPrefs.SetInt(Key(partType, id), 1);
    }

    private static string Key(PlayerPartType partType, int id)
    {
        return KeyPrefix + partType + "_" + id;
    }

    private static int FirstId(PlayerPartType partType)
    {
        switch (partType)
        {
            case PlayerPartType.HeadIcon:
                List<PlayerHeadIconConfig> icons = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
                return icons.Count > 0 ? icons[0].id : int.MinValue;
            case PlayerPartType.RoleSkin:
                List<PlayerSkinInfoConfig> skins = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
                return skins.Count > 0 ? skins[0].id : int.MinValue;
            default:
                List<PlayerTrailInfoConfig> trails = ConfigDataManager.GetConfig<PlayerTrailInfoConfig>();
                return trails.Count > 0 ? trails[0].id : int.MinValue;
        }
    }
}
