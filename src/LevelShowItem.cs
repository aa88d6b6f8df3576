/*
 * Drives one level tile in the level choose grid. Initialize shows the lock, unlocked or passed
 * state and the star count from a LevelData and registers the tile with the cached
 * GameLevelChooseWindow. That window marks the tile through Choose and CancelChoose, and
 * ShowNewUnlock plays an unlock sequence that reselects the tile if it was marked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelShowItem : MonoBehaviour
{
    /// <summary>
    /// Looked up from the UI cache in Awake; Initialize, Button_choose and ShowNewUnlockIE call it,
    /// so the level choose window must already be cached.
    /// </summary>
    GameLevelChooseWindow levelChooseWindow;
    public Text levelNum;

    public List<Image> starList = new List<Image>();
    [HideInInspector]
    public LevelData levelData;
    private bool isChoose;

    public GameObject levelState_lock;
    public GameObject levelState_unlock;
    public GameObject levelState_pass;
    public GameObject levelState_firstUnlockEffect;

    public GameObject Button_choose_FX;

    private GameObject fx_sjs01;
    private GameObject fx_sjs02;
    private GameObject fx_sjs03;
    private GameObject fx_sjs05;
    private GameObject fx_sjs04;

    void Awake()
    {
        levelChooseWindow = UIManager.Instance.GetUIWindowInCache<GameLevelChooseWindow>();
        // Each effect is created under its state object only while its field is still null, so it
        // shows whenever that state object is active.
        if (fx_sjs03==null)
        {
            fx_sjs03 = GetInstanceObject.GetInstance(levelState_lock.gameObject, "fx_sjs03");
        }
        if (fx_sjs05 == null)
        {
            fx_sjs05 = GetInstanceObject.GetInstance(levelState_unlock.gameObject, "fx_sjs05");
        }
        if (fx_sjs01==null)
        {
            fx_sjs01 = GetInstanceObject.GetInstance(levelState_pass.gameObject, "fx_sjs01");
        }
        if (fx_sjs02 == null)
        {
            fx_sjs02 = GetInstanceObject.GetInstance(levelState_firstUnlockEffect, "fx_sjs02");
        }
        if (fx_sjs04 == null)
        {
            fx_sjs04 = GetInstanceObject.GetInstance(Button_choose_FX, "fx_sjs04");
        }
        
    }

    public void Initialize(LevelData levelData)
    {
        this.levelData = levelData;
        levelState_firstUnlockEffect.SetActive(false);

        // The label is one-based: levelID 0 shows 1.
        levelNum.text = (levelData.levelID +1).ToString();
        SetStar(levelData.getStarNum);


        // Exactly one state object stays active: locked, unlocked but not passed, or passed.
        if (levelData.isLock)
        {
            levelState_lock.gameObject.SetActive(true);
            levelState_unlock.gameObject.SetActive(false);
            levelState_pass.gameObject.SetActive(false);
        }
        else 
        {
            if (!levelData.isPass)
            {
                levelState_lock.gameObject.SetActive(false);
                levelState_unlock.gameObject.SetActive(true);
                levelState_pass.gameObject.SetActive(false);
            }
            else 
            {
                levelState_lock.gameObject.SetActive(false);
                levelState_unlock.gameObject.SetActive(false);
                levelState_pass.gameObject.SetActive(true);
            }
        }

        // The tile adds itself to the window on each Initialize call.
        levelChooseWindow.AddLevelShowItem(this);

    }

    public void ShowNewUnlock(float delay)
    {
        // isChoose is read now because the coroutine calls CancelChoose first, which clears it.
        StartCoroutine(ShowNewUnlockIE(delay,isChoose));
    }

    private IEnumerator ShowNewUnlockIE(float delay,bool choose)
    {
        CancelChoose();
        levelState_lock.gameObject.SetActive(false);
        levelState_unlock.gameObject.SetActive(false);
        levelState_pass.gameObject.SetActive(false);
        // Timeline: all states hidden, the unlock effect after delay, the unlocked state 0.35
        // seconds later, then reselection 0.3 seconds after that if the tile was chosen.
        yield return new WaitForSeconds(delay);
        levelState_firstUnlockEffect.SetActive(true);
        yield return new WaitForSeconds(0.35f);
        levelState_lock.gameObject.SetActive(false);
        levelState_unlock.gameObject.SetActive(true);
        levelState_pass.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        if (choose)
        {
            levelChooseWindow.ChooseLevel(this);
        }

    }



    public void Button_choose()
    {
        AudioManager.Instance.PlaySFX("button");

        LevelShowItem top = levelChooseWindow.GetUnlockTopLevel();

        //当A子级为B的时候，可以打开解锁窗口

        if (!levelData.isLock)
        {
            levelChooseWindow.ChooseLevel(this);
        }

        // A locked tile opens the unlock dialog only when it directly follows the top unlocked
        // level and that level is passed.
        if (levelData.isLock && top.levelData.isPass && top.levelData.levelID + 1 == levelData.levelID)
        {
            levelChooseWindow.OpenDialog(this);

        }
        // The play button update runs on every tap, locked or not.
        UIManager.Instance.GetUIWindowInCache<GameLevelChooseWindow>().ShowPlayButton(levelData.levelID);
    }


    public void Choose()
    {
        isChoose = true;
        Button_choose_FX.SetActive(true);
    }

    public void CancelChoose()
    {
        isChoose = false;
        Button_choose_FX.SetActive(false);
    }

    /// <summary>
    /// Shows the first num stars: with three stars, num 1 keeps star 0 and hides the other two, num
    /// 0 hides all, and num above the count leaves all visible.
    /// </summary>
    private void SetStar(int num)
    {
        for (int i = 0; i < starList.Count; i++)
        {
            starList[i].gameObject.SetActive(true);
        }

        if (num > starList.Count)
        {
            return;
        }
        for (int i = num; i < starList.Count; i++)
        {
            starList[i].gameObject.SetActive(false);
        }
        
    }



}
