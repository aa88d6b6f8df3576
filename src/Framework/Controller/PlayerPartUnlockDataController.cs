/*
 * Unlock state is stored as PlayerPrefs ints, one key per part type and id, where 1 means
 * unlocked. IsUnlock also treats the id of the first row in that part's config table as unlocked,
 * without any stored key.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Unlocked head icons, skins and trails (PlayerPrefs "PartUnlock_&lt;type&gt;_&lt;id&gt;"); each table's first row is open from the start.</summary>
public class PlayerPartUnlockDataController : Singleton<PlayerPartUnlockDataController>
{
	public bool IsUnlock(PlayerPartType partType, int id) => id == FirstId(partType) || PlayerPrefs.GetInt(Key(partType, id), 0) == 1;

	public void Unlock(PlayerPartType partType, int id) => PlayerPrefs.SetInt(Key(partType, id), 1);

	/// <summary>
	/// For example, RoleSkin id 3 gives the key "PartUnlock_RoleSkin_3".
	/// </summary>
	private static string Key(PlayerPartType partType, int id) => "PartUnlock_" + partType + "_" + id;

	private static int FirstId(PlayerPartType partType)
	{
		if (partType == PlayerPartType.HeadIcon) return First(ConfigDataManager.GetConfig<PlayerHeadIconConfig>(), c => c.id);
		if (partType == PlayerPartType.RoleSkin) return First(ConfigDataManager.GetConfig<PlayerSkinInfoConfig>(), c => c.id);
		// Every part type other than HeadIcon and RoleSkin reads the trail config.
		return First(ConfigDataManager.GetConfig<PlayerTrailInfoConfig>(), c => c.id);
	}

	/// <summary>
	/// An empty table gives int.MinValue, so no id counts as first unless a row uses that value.
	/// </summary>
	private static int First<T>(List<T> rows, System.Func<T, int> id) => rows.Count > 0 ? id(rows[0]) : int.MinValue;
}
