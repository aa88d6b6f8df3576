/*
 * Shows the levels of one fixed map, TraditionalForest, split over pages built from a prefab whose
 * pointList size sets how many levels a page holds. Tiles are found only in items, which only
 * AddLevelShowItem fills. Choosing a tile updates the texts and the play button and asks the
 * server for that level's top player. Unlocking asks GameLogicManager to spend diamonds, then
 * updates and saves the local level data and redraws the pages. Playing fades the camera, hides
 * the window and starts the mission.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The forest map's level chooser: pages of LevelTopShowItem (one LevelShowItem per point), the chosen level's
/// difficulty and top player, the play button, the diamond unlock of the next locked level, the way to Hallowmas.
/// </summary>
public class GameLevelChooseWindow : UIWindowBase
{
    public LevelTopShowItem pagePrefab;
    public Transform pageParent;
    public Text levelDifficult_Text;
    public Text chooseLevel_Text;
    public Text diamond_Text;
    public Text star_Text;
    public GameObject button_play;
    public LevelTopPlayerInfoShow levelTopPlayerInfoShow;
    public GameObject noTopPlayer;

    private readonly List<LevelTopShowItem> pages = new List<LevelTopShowItem>();
    private readonly List<LevelShowItem> items = new List<LevelShowItem>();
    private LevelShowItem chosen;

    private const LevelMapType MapType = LevelMapType.TraditionalForest;

    public override void Initialize()
    {
        GameRuntimeData.levelMapType = MapType;
        diamond_Text.text = UserData.DiamondNumber.ToString();
        star_Text.text = UserData.playerLevelData.GetPlayerHaveStarNumber(MapType).ToString();
        RefreshTiles();
        // The pending unlock effect is read and cleared at once, so it plays only on this opening.
        LevelData fx = GameRuntimeData.levalShowUnlockFXData;
        GameRuntimeData.levalShowUnlockFXData = null;
        // If no tile for the highest open level has been added to items yet, nothing is chosen
        // here.
        LevelShowItem top = GetUnlockTopLevel();
        if (top != null) ChooseLevel(top);
        LevelShowItem fresh = fx == null ? null : items.Find(i => i.levelData.levelID == fx.levelID);
        if (fresh != null) fresh.ShowNewUnlock(0.5f);
    }

    /// <summary>Builds (or refreshes) one page per pointList.Count levels.</summary>
    private void RefreshTiles()
    {
        List<LevelData> levels = UserData.playerLevelData.playerlevelMes[MapType];
        // Max(1, ...) keeps a prefab with no points from looping forever with a page size of zero.
        int perPage = Mathf.Max(1, pagePrefab.pointList.Count);
        // Example: with 4 points and 10 levels, pages 0, 1 and 2 get levels 0-3, 4-7 and 8-9, the
        // last through GetRange(8, Min(4, 2)).
        for (int p = 0; p * perPage < levels.Count; p++)
        {
            // Pages are created only when missing and reused on later refreshes; pages past the
            // needed count stay as they were.
            if (p >= pages.Count)
            {
                GameObject go = Instantiate(pagePrefab.gameObject, pageParent);
                go.name = "Page" + (p + 1);
                pages.Add(go.GetComponent<LevelTopShowItem>());
            }
            pages[p].gameObject.SetActive(true);
            pages[p].Initialize(levels.GetRange(p * perPage, Mathf.Min(perPage, levels.Count - p * perPage)));
            pages[p].ShowLevelDifficult(p + 1);
        }
    }

    public void AddLevelShowItem(LevelShowItem item)
    {
        if (!items.Contains(item)) items.Add(item);
        // The list is re-sorted by level ID on every call, and a tile added twice is kept once.
        items.Sort((a, b) => a.levelData.levelID.CompareTo(b.levelData.levelID));
    }

    public void ChooseLevel(LevelShowItem item)
    {
        // The previous tile is cancelled only when it differs, so choosing the same tile again
        // just re-runs Choose.
        if (chosen != null && chosen != item) chosen.CancelChoose();
        chosen = item;
        item.Choose();
        int id = item.levelData.levelID;
        // Texts number levels from 1: level ID 0 is shown as level 1.
        chooseLevel_Text.text = UILangLocalManager.GetText("showLevel", id + 1);
        levelDifficult_Text.text = DifficultText(id);
        ShowPlayButton(id);
        // Until the server answers, the panel shows no top player.
        levelTopPlayerInfoShow.gameObject.SetActive(false);
        noTopPlayer.SetActive(true);
        GALMETOR.NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>().GetPlayerLevelTopOwnerData(id, top =>
        {
            // The answer is dropped when the window was destroyed or hidden, or another tile was
            // chosen meanwhile, so a slow reply cannot overwrite the current level's panel.
            if (this == null || isHide || chosen != item || top == null) return;
            noTopPlayer.SetActive(false);
            levelTopPlayerInfoShow.gameObject.SetActive(true);
            // Applies only when the player holds this level's top spot and an award is pending;
            // the panel gets diamond_Text to update.
            bool newTop = top.id == UserData.ID && GameRuntimeData.getTopAwardDiamond > 0;
            if (newTop) diamond_Text.text = (UserData.DiamondNumber - GameRuntimeData.getTopAwardDiamond).ToString(); // the award flies in
            levelTopPlayerInfoShow.Initialize(top, newTop, diamond_Text);
        });
    }

    /// <summary>The difficulty line of a level: the LevelDifficultConfig row of its page (key = page, toLevel = its last level number).</summary>
    public static string DifficultText(int levelID)
    {
        // Rows are read in config order and the first whose toLevel is at least the level number
        // wins. Example: rows with toLevel 10 and 20 give level ID 12 (level 13) the second row's
        // describe; past the last row the result is empty.
        foreach (LevelDifficultConfig c in ConfigDataManager.GetConfig<LevelDifficultConfig>())
            if (levelID + 1 <= c.toLevel) return c.describe + UILangLocalManager.GetText("levelDifficult");
        return string.Empty;
    }

    /// <summary>The tile of the highest open level.</summary>
    public LevelShowItem GetUnlockTopLevel()
    {
        LevelData top = UserData.playerLevelData.GetUnlockTopLevelData(MapType);
        return top == null ? null : items.Find(i => i.levelData.levelID == top.levelID);
    }

    public static int UnlockCost()
    {
        // The cost is the value of the GameValueConfig row whose key is unlockLevelDiamond.
        return GALMETOR.Utils.GetItemFromFieldValue(ConfigDataManager.GetConfig<GameValueConfig>(), "key", "unlockLevelDiamond").value;
    }

    /// <summary>Offers the locked level for diamonds; the server takes them (GameLogicManager.UnlockLevelUseDiamond).</summary>
    public void OpenDialog(LevelShowItem item)
    {
        int id = item.levelData.levelID, cost = UnlockCost();
        // The second button's callback is null, so it has no action of its own.
        UIManager.Instance.OpenWindow<DialogWindow>(win => ((DialogWindow)win).Initialize(UILangLocalManager.GetText("Lock"),
            UILangLocalManager.GetText("unlockLevelForDiamond", id + 1, cost),
            new[] { UILangLocalManager.GetText("unlockLevel"), UILangLocalManager.GetText("close") },
            new CallBack[] { () => UnlockLevel(id, cost), null }));
    }

    private void UnlockLevel(int levelID, int cost)
    {
        // Both checks run before anything changes, so a refused unlock leaves the data and the
        // tiles untouched.
        if (UserData.DiamondNumber < cost)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
            return;
        }
        if (GALMETOR.NetworkManager.Instance.networkState != NetworkState.AldearyConnected)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
            return;
        }
        // The request is sent and the local data unlocked and saved right away, without waiting
        // for the server's answer.
        GameLogicManager.instance.UnlockLevelUseDiamond(levelID, cost);
        UserData.playerLevelData.UnlockLevel(MapType, levelID);
        UserData.playerLevelData.SavePlayerLevelDataToLocal();
        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        diamond_Text.text = UserData.DiamondNumber.ToString();
        // Tiles are redrawn so the new lock state shows, then the unlocked level is chosen and
        // plays its unlock effect.
        RefreshTiles();
        LevelShowItem item = items.Find(i => i.levelData.levelID == levelID);
        if (item != null)
        {
            ChooseLevel(item);
            item.ShowNewUnlock(0.1f);
        }
    }

    /// <summary>The play button shows only for an open level.</summary>
    public void ShowPlayButton(int levelID)
    {
        LevelData level = UserData.playerLevelData.GetLevelDataFromLists(UserData.playerLevelData.playerlevelMes[MapType], levelID);
        // The level must also be the chosen tile, so calling this for any other level hides the
        // button.
        button_play.SetActive(level != null && !level.isLock && chosen != null && chosen.levelData.levelID == levelID);
    }

    /// <summary>Starts the chosen level as LevelPassWindow.Button_NextLevel does (the map first: the HUD looks for the player).</summary>
    public void Button_play()
    {
        // Taps are ignored while a fade runs, so a second tap during this method's own fade cannot
        // start a second game.
        if (chosen == null || chosen.levelData.isLock || CameraFade.Instance.isFading) return;
        AudioManager.Instance.PlaySFX("button");
        if (!StaminaChangeController.Instance.HaveStaminaToStartGame())
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "nosTamina");
            return;
        }
        int id = chosen.levelData.levelID;
        PlayerPrefs.SetInt("NowPlayLevel", id);
        CameraFade.Instance.FadeInToOut(.3f, .3f, .3f, () =>
        {
            UIManager.Instance.HideWindow(this, () =>
            {
                GameRuntimeData.levelMapModelInfo = LevelMapController.Instance.GetMapLevelData(MapType, id);
                // The mode is set before GameStart and the level timer started after it; during
                // the guide the touch HUD is not opened here.
                GameLogicManager.instance.currentGameModel = GameModel.missionModel;
                GameLogicManager.instance.GameStart();
                GameLogicManager.instance.StartLevelTimer();
                if (!GuideService.isGuide)
                    UIManager.Instance.OpenWindow<TouchControllUIWindow>();
            });
        });
    }

    public void Button_Hallowmas()
    {
        AudioManager.Instance.PlaySFX("button");
        UIManager.Instance.HideWindow(this, () => UIManager.Instance.OpenWindow<HallowmasWindow>());
    }

    public override void Button_Exit()
    {
        AudioManager.Instance.PlaySFX("button");
        UIManager.Instance.HideWindow(this, () => UIManager.Instance.OpenWindow<ShowPlayModelWindow>());
    }
}
