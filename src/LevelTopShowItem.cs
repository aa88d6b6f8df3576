/*
 * Lays out the level previews for one page and handles the unlock button for a difficulty tier.
 * Preview objects are pooled in LevelShowItemList and reused across Initialize calls.
 * ShowLevelDifficult must run before Button_deblocking, because it fills the tier id and
 * description that the button reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelTopShowItem : MonoBehaviour
{
    public GameObject LevelShowItemObj;
    public GameObject Deblocking;
    public GameObject LockFX;
    public GameLevelLock_Dialog Dialog;
    /// <summary>
    /// Anchor slots, one per shown level; Initialize needs at least as many entries as
    /// levelDataList has.
    /// </summary>
    public List<RectTransform> pointList = new List<RectTransform>();
    private int n_nowDiff;
    private int n_toDiff;
    private string s_diffInfo;
    [HideInInspector]
    public List<GameObject> LevelShowItemList = new List<GameObject>();
    private List<LevelData> levelDataList;

    public void Initialize(List<LevelData> levelDataList)
    {
        Deblocking.SetActive(false);
        LockFX.SetActive(false);
        this.levelDataList = levelDataList;

        for (int i = 0; i < levelDataList.Count; i++)
        {
            GameObject levelShowItemObj = null;
            // Pooled previews are reused by index; new ones are instantiated and added only when
            // the pool is too short.
            if (i < LevelShowItemList.Count)
            {
                levelShowItemObj = LevelShowItemList[i];
            }
            else
            {
                levelShowItemObj = GameObject.Instantiate(LevelShowItemObj);
                LevelShowItemList.Add(levelShowItemObj);
            }

            if (levelShowItemObj)
            {
                levelShowItemObj.SetActive(true);
                levelShowItemObj.transform.SetParent(pointList[i]);
                levelShowItemObj.transform.localPosition = Vector3.zero;

                levelShowItemObj.GetComponent<LevelShowItem>().Initialize(levelDataList[i]);
            }
        }
    }

    public void ShowLevelDifficult(int id)
    {
        // Linear search on key; if no row matches, the previous tier's values stay in place.
        List<LevelDifficultConfig> table = ConfigDataManager.GetConfig<LevelDifficultConfig>();
        foreach (LevelDifficultConfig level in table)
        {
            if (level.key == id)
            {
                s_diffInfo = (level.describe + UILangLocalManager.GetText("levelDifficult"));
                n_nowDiff = id;
                n_toDiff = level.toLevel;
                break; 
            }
        }
    }

    public void Button_deblocking()
    {
        // With n_nowDiff 0 (never set), the button does nothing; for tier 2, the pass flag checked
        // is entry 8 of the TraditionalForest level list.
        if (n_nowDiff > 0)
        {
         if (UserData.playerLevelData.playerlevelMes[LevelMapType.TraditionalForest][n_nowDiff* 5 - 2].isPass)
            {
                Dialog.Open(this, s_diffInfo);
            }
        }
    }

    public void Deblock()
    {
    }

    void UpdateAllLock()
    {
    }
}
