/*
 * Drives one candle-shaped level button on a themed level map: Initialize sets its look and
 * clickability from LevelData, LightFireLater and ShowCanFireCandle play the lighting and
 * unlocking transitions, and Button_ClickLevel starts the stored level. The readyLight flag links
 * them. While it is set, Initialize leaves the fire effect of a passed level untouched, and
 * LightFire clears it after turning the effect on.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;
using UnityEngine.UI;

public class CandleItems : MonoBehaviour
{
    public GameObject go_show;//装饰物
    public GameObject go_grayCandle;//灰色蜡烛
    public Image I_show;
    public Button B_click;
    public GameObject go_fireFX;//点燃特效
    public bool readyLight;
    private int n_levelID;
    
    /// <summary>
    /// Rotation and scale are reset before the state is applied. Passed levels show fire, unlocked
    /// unpassed levels show an unlit clickable candle, and locked levels get the grey candle with
    /// the button disabled.
    /// </summary>
    public void Initialize(int id, LevelData levelData)
    {
        go_show.transform.eulerAngles = Vector3.zero;
        go_grayCandle.transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        n_levelID = id;
        B_click.enabled = true;
        go_grayCandle.SetActive(false);
        if (levelData.isPass)
        {
            if (!readyLight)
            {
                go_fireFX.SetActive(true);
                B_click.enabled = true;
                go_grayCandle.SetActive(false);
            }
        }
        else if (!levelData.isPass && !levelData.isLock)
        {
            go_fireFX.SetActive(false);
            B_click.enabled = true;
            go_grayCandle.SetActive(false);
        }
        else
        {
            go_fireFX.SetActive(false);
            B_click.enabled = false;
            go_grayCandle.SetActive(true);
        }
    }

    public void LightFireLater()
    {
        // Invoke calls LightFire by its name after 1 second, so renaming LightFire stops this
        // without any compile error.
        Invoke("LightFire",1f);
    }

    private void LightFire()
    {
        AudioManager.Instance.PlaySFX("smallFire", -1f, 1f, false);
        go_fireFX.SetActive(true);
        readyLight = false;
    }

    public void ShowCanFireCandle()
    {
        // When AnimSystem finishes, the callback hides the grey candle and re-enables clicking.
        AnimSystem.UguiAlpha(go_grayCandle, 1, 0,3,InteType.Default,true,x=>
        {
            go_grayCandle.SetActive(false);
            B_click.enabled = true;
            
        });
    }
    public void Button_ClickLevel()
    {
        AudioManager.Instance.PlaySFX("button", -1f, 1f, false);
        Debug.Log("点击关卡" + n_levelID);
        // Without enough stamina only a hint is shown and no game data changes.
        if (!StaminaChangeController.Instance.HaveStaminaToStartGame())
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "nosTamina");
            return;
        }
        GameRuntimeData.levelMapModelInfo = LevelMapController.Instance.GetMapLevelData(LevelMapType.HallowmasType, n_levelID);
        GameRuntimeData.levelMapType = LevelMapType.HallowmasType;
        GameLogicManager.instance.currentGameModel = GameModel.missionModel;
        GameLogicManager.instance.GameStart();
        // Game data and GameStart are set before the fade. The level timer starts only after
        // resources have loaded and the fade-out has begun.
        CameraFade.Instance.FadeIn(0.3f, delegate
        {
            UIManager.Instance.HideAllWindow();
            UIManager.Instance.OpenWindow<TouchControllUIWindow>();
            GALMETOR.Utils.WaitForResLoad(delegate
            {
                CameraFade.Instance.FadeOut(0.2f);
                GameLogicManager.instance.StartLevelTimer();
            });
        });
    }
}
