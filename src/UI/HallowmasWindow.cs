using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Hallowmas map: one CandleItems per Hallowmas level (lit when passed, gray when locked); the level just
/// passed is lit with LightFireLater, the one it opened shown with ShowCanFireCandle. Back returns to the level choice.
/// </summary>
public class HallowmasWindow : UIWindowBase
{
    /// <summary>Set by HallowmasLevelPassWindow: the level just passed and the level it opened (-1: none).</summary>
    public static int passedLevel = -1, unlockedLevel = -1;

    public CandleItems candlePrefab;
    public Transform candleParent;
    public Text star_Text;

    private readonly List<CandleItems> candles = new List<CandleItems>();

    public override void Initialize()
    {
        GameRuntimeData.levelMapType = LevelMapType.HallowmasType;
        List<LevelData> levels = UserData.playerLevelData.playerlevelMes[LevelMapType.HallowmasType];
        star_Text.text = UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.HallowmasType).ToString();
        for (int i = 0; i < levels.Count; i++)
        {
            if (i >= candles.Count)
            {
                GameObject go = Instantiate(candlePrefab.gameObject, candleParent);
                go.name = "Candle" + (i + 1);
                candles.Add(go.GetComponent<CandleItems>());
            }
            CandleItems candle = candles[i];
            candle.gameObject.SetActive(true);
            candle.readyLight = levels[i].levelID == passedLevel;
            if (candle.readyLight) candle.go_fireFX.SetActive(false);
            candle.Initialize(levels[i].levelID, levels[i]);
            if (candle.readyLight) candle.LightFireLater();
            if (levels[i].levelID == unlockedLevel)
            {
                candle.go_grayCandle.SetActive(true);
                candle.B_click.enabled = false;
                candle.ShowCanFireCandle();
            }
        }
        passedLevel = unlockedLevel = -1;
    }

    public void Button_back()
    {
        AudioManager.Instance.PlaySFX("button");
        UIManager.Instance.HideWindow(this, () => UIManager.Instance.OpenWindow<GameLevelChooseWindow>());
    }

    public override void Button_Exit()
    {
        Button_back();
    }
}
