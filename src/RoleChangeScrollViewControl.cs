/*
 * Builds and reuses the skin and trail cards from their config lists and tracks which of each is
 * selected. Initialize must run first to load the configs; CreateRoleChangeItems then creates a
 * card only for configs not yet backed by one and re-initializes all of them, so calling it again
 * refreshes lock states without duplicating cards. Choosing a skin replaces the preview player
 * object and, when unlocked, saves it as UserData.characterID. Choosing a trail changes the
 * preview player's trail and, when unlocked, stores its id under the PlayerPrefs key "useTrailID";
 * both rely on each card's isLock.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PathologicalGames;
using GALMETOR;
public class RoleChangeScrollViewControl : MonoBehaviour {

    public GameObject skinItemPrefab;
    public GameObject skinItemParent;

    public GameObject trailItemPrefab;
    public GameObject trailItemParent;

    private GameObject playerRole;
    
    /// <summary>
    /// Handed to the particalMask found in each new card's children.
    /// </summary>
    public RectTransform parentMask;
    
    private List<PlayerSkinInfoConfig> skinConfigLists;
    private List<PlayerTrailInfoConfig> trailConfigLists;
    private RoleChangeWindow win;
    /// <summary>
    /// Cards kept in config order, so index i always pairs with config i.
    /// </summary>
    private List<RoleChangeItem> skinItemLists=new List<RoleChangeItem>();
    private List<TrailChangeItem> trailItemLists = new List<TrailChangeItem>();
    [HideInInspector]
    public RoleChangeItem currentChooseSkinItem;
    [HideInInspector]
    public GameObject playerObj;
    private TrailChangeItem currentChooseTrailItem;

    public void Initialize(RoleChangeWindow win)
    {
        this.win = win;
        skinConfigLists = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
        trailConfigLists = ConfigDataManager.GetConfig<PlayerTrailInfoConfig>();
      
    }

    /// <summary>
    /// Records an unlock for each "star" skin whose unlockNumber is met by the current
    /// TraditionalForest star count; other skins are untouched.
    /// </summary>
    public void SaveLookUnlockRecord()
    {
        for (int i = 0; i < skinConfigLists.Count; i++)
        {
            int starCount = UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest);
            if (starCount >= skinConfigLists[i].unlockNumber && skinConfigLists[i].unlockCoinType=="star")
            {
                PlayerPartUnlockDataController.Instance.Unlock(PlayerPartType.RoleSkin, skinConfigLists[i].id);
            }
        }
    }

    public void CreateRoleChangeItems()
    {
        for (int i = 0; i < skinConfigLists.Count; i++)
        {
            RoleChangeItem item = null;
            // Creates a card only when the index is past the end; e.g. with 3 cards and 5 configs,
            // i = 3 and 4 create new cards and 0 to 2 are reused.
            if (i > skinItemLists.Count - 1)
            {
                GameObject obj = Instantiate(skinItemPrefab);
                // SetParent without the second argument keeps the new card's world position.
                obj.transform.SetParent(skinItemParent.transform);
                obj.SetActive(true);
                item = obj.transform.GetComponent<RoleChangeItem>();
                skinItemLists.Add(item);
                particalMask pmask = item.gameObject.GetComponentInChildren<particalMask>();
                if (pmask)
                {
                    pmask.parentMask = this.parentMask;
                }
                else
                {
                    Debug.LogError("particalMask is null");
                }
            }
            else
            {
                item = skinItemLists[i];
            }
            // Reused cards get a fresh Initialize too, so lock state and badges reflect the
            // current data.
            item.Initialize(this.win, skinConfigLists[i]);
        }
        for (int i = 0; i < trailConfigLists.Count; i++)
        {
            TrailChangeItem item = null;
            if (i > trailItemLists.Count - 1)
            {
                GameObject obj = Instantiate(trailItemPrefab);
                obj.transform.SetParent(trailItemParent.transform);
                obj.SetActive(true);
                item = obj.transform.GetComponent<TrailChangeItem>();
                trailItemLists.Add(item);
                particalMask pmask = item.gameObject.GetComponentInChildren<particalMask>();
                if (pmask)
                {
                    pmask.parentMask = this.parentMask;
                }
                else
                {
                    Debug.LogError("particalMask is null");
                }
            }
            else
            {
                item = trailItemLists[i];
            }
            item.Initialize(this.win, trailConfigLists[i]);
        }
    }

    public void ChooseItem(RoleChangeItem item)
    {
        if (item == null)
        {
            return;
        }
        // The previous card's marker stays on when the new item is locked, so the last usable
        // choice remains marked while a locked skin is only previewed.
        if (currentChooseSkinItem != null)
        {
            currentChooseSkinItem.CancelChooseThisItem(item.isLock);
        }
        item.ChooseThisItem(!item.isLock);
        // Only unlocked skins become current and are saved as the character.
        if (!item.isLock)
        {
            currentChooseSkinItem = item;
            UserData.characterID = item.infoConfig.id;
        }
        if (playerObj)
            Destroy(playerObj);
        // The preview is rebuilt for any tapped skin, locked or not, and placed at a fixed
        // position.
        playerObj=MultiplayerObjectManager.ChangePlayerObject(item.infoConfig.id, !item.isLock);
        playerObj.transform.position =new Vector3(2314,519,0);
    }

    /// <summary>
    /// Expects a non-null item and an existing playerObj, so a skin must have been chosen before
    /// any trail.
    /// </summary>
    public void ChooseItem(TrailChangeItem item)
    {
        if (currentChooseTrailItem != null)
        {
            currentChooseTrailItem.CancelChooseThisItem(item.isLock);
        }
        item.ChooseThisItem(!item.isLock);
        Player player= playerObj.GetComponentInChildren<Player>();
        int id = item.infoConfig.id;
        // Ids are padded to two digits: 7 becomes "07", 12 stays "12".
        player.ChangeTrail(id < 10 ? "0" + id : id.ToString());
       if (!item.isLock)
       {
            currentChooseTrailItem = item;
            PlayerPrefs.SetInt("useTrailID",id);
        }
    }

    /// <summary>
    /// Finds the config whose id text matches, then the card holding that config id; returns null
    /// when no card matches.
    /// </summary>
    public RoleChangeItem GetRoleChangeItemByPlayerID(int playerID)
    {
        PlayerSkinInfoConfig infoConfig = Utils.GetItemFromFieldValue<PlayerSkinInfoConfig>(skinConfigLists, "id", playerID.ToString());
        foreach (var item in skinItemLists)
        {
            if (item.infoConfig.id== infoConfig.id)
            {
                return item;
            }
        }
        return null;
    }

    public TrailChangeItem GetTrailChangeItemByID(int id)
    {
        foreach (var item in trailItemLists)
        {
            if (item.infoConfig.id == id)
            {
                return item;
            }
        }
        return null;
    }
}
