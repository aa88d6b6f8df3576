/*
 * Drives one selectable skin card in the role change window. Initialize stores the skin config and
 * the window, loads the head icon asynchronously and works out the lock state and which
 * unlock-cost badge to show. For "star" skins the lock follows the player's TraditionalForest star
 * count instead of the saved unlock record; other types keep the record from
 * PlayerPartUnlockDataController. Button_Choose answers a tap with a hint, the window's buy
 * button, or for ad skins an immediate unlock, and then in every branch passes the card to the
 * scroll view control's ChooseItem. The choose and cancel methods widen or restore the background
 * and toggle the selected marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleChangeItem : MonoBehaviour {
    /// <summary>
    /// 头像
    /// </summary>
    public Image headSprite;
    /// <summary>
    /// 名字
    /// </summary>
    public Text name_Text;
    /// <summary>
    /// 解锁星数量
    /// </summary>
    public Text starNumber_Text;
    /// <summary>
    /// 解锁按钮对象
    /// </summary>
    public GameObject UnlockCoin_OBJ;
    /// <summary>
    /// 解锁按钮上的星
    /// </summary>
    public GameObject UnlockCoin_Star_OBJ;
    /// <summary>
    /// 解锁按钮上的钻石
    /// </summary>
    public GameObject UnlockCoin_Diamond_OBJ;
    /// <summary>
    /// 解锁按钮上的广告
    /// </summary>
    public GameObject UnlockCoin_AD_OBJ;
    /// <summary>
    /// 解锁按钮上的钻石碎片
    /// </summary>
    public GameObject UnlockCoin_piece_OBJ;
    /// <summary>
    /// 解锁按钮上的抽奖
    /// </summary>
    public GameObject UnlockCoin_Award_OBJ;

    /// <summary>
    /// 选择按钮对象
    /// </summary>
    public GameObject chooseBtn_Obj;
    /// <summary>
    /// 选中时显示的对象
    /// </summary>
    public GameObject chooseImage_Obj;
    /// <summary>
    /// 人物背景
    /// </summary>
    public RectTransform spriteBG;


    /// <summary>
    /// True when the skin cannot be used yet; written by ShowLockOrUnlockState and read by
    /// RoleChangeScrollViewControl.ChooseItem to decide whether the choice is kept.
    /// </summary>
    public bool isLock;
    /// <summary>
    /// Config row this card shows; its id is what the scroll view compares when looking cards up.
    /// </summary>
    public PlayerSkinInfoConfig infoConfig;
    [HideInInspector]
    public RoleChangeWindow win;

    /// <summary>
    /// Original background size, captured before any selection so CancelChooseThisItem can undo the
    /// widening done by ChooseThisItem.
    /// </summary>
    private Vector2 spriteBGSizeDelta;

    private void Awake()
    {
        spriteBGSizeDelta = spriteBG.sizeDelta;
        // Every card starts unselected; ChooseItem turns the marker on later.
        chooseImage_Obj.SetActive(false);
    }

    public void Initialize(RoleChangeWindow win,PlayerSkinInfoConfig infoConfig)
    {
        this.infoConfig = infoConfig;
        this.win = win;
        // When a card is reused by a later Initialize, the previous icon stays until the new
        // texture loads; a null MemoryData leaves it unchanged.
        ResourcesManager.Instance.LoadResourcesDataAsync(infoConfig.iconPath,
            new CallBack<ResourceAssetData>((ResourceAssetData data) => {
                if (data.MemoryData != null)
                {
                    Texture2D tempTex = (Texture2D)data.MemoryData;
                    headSprite.sprite = Sprite.Create(tempTex,
                        new Rect(0f, 0f, tempTex.width, tempTex.height), new Vector2(0.5f, 0.5f));
                }
            }));
        
        ShowLockOrUnlockState(infoConfig);
    }

    private void ShowLockOrUnlockState(PlayerSkinInfoConfig infoConfig)
    {
        // Starts from the saved unlock record; the star branch below overwrites this with the star
        // count comparison.
        isLock = !PlayerPartUnlockDataController.Instance.IsUnlock(PlayerPartType.RoleSkin, infoConfig.id);

        // Example: with 12 stars and unlockNumber 20 the card is locked and shows
        // "<color=red>12</color>/20"; with 25 stars it is unlocked and the cost area hidden,
        // whatever the saved record says.
        if (infoConfig.unlockCoinType == "star")
        {
            int starCount = UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest);
            if (starCount < infoConfig.unlockNumber)
            {
                isLock = true;
                UnlockCoin_OBJ.SetActive(true);
                UnlockCoin_Star_OBJ.SetActive(true);
                UnlockCoin_Diamond_OBJ.SetActive(false);
                UnlockCoin_piece_OBJ.SetActive(false);
                UnlockCoin_Award_OBJ.SetActive(false);
                starNumber_Text.text = "<color=red>" + starCount + "</color>/" + infoConfig.unlockNumber;
            }
            else
            {
                isLock = false;
                UnlockCoin_OBJ.SetActive(false);
            };

        }
        else if (isLock)
        {
            // Reached only for locked non-star skins; ShareLikeAward turns UnlockCoin_OBJ off and
            // only the award marker on.
            if (infoConfig.unlockCoinType == "ShareLikeAward")
            {
                UnlockCoin_OBJ.SetActive(false);
                UnlockCoin_Star_OBJ.SetActive(false);
                UnlockCoin_Diamond_OBJ.SetActive(false);
                UnlockCoin_piece_OBJ.SetActive(false);
                UnlockCoin_Award_OBJ.SetActive(true);
            }
            // This is a separate if, so a ShareLikeAward skin also runs through the chain below,
            // which matches none of its types.
            if (infoConfig.unlockCoinType == "levelGemstonePiece")
            {
                UnlockCoin_OBJ.SetActive(true);
                UnlockCoin_Star_OBJ.SetActive(false);
                UnlockCoin_AD_OBJ.SetActive(false);
                UnlockCoin_Diamond_OBJ.SetActive(false);
                UnlockCoin_piece_OBJ.SetActive(true);
                UnlockCoin_Award_OBJ.SetActive(false);
                int pieceCount = 0;
                starNumber_Text.text = "<color=red>" + pieceCount + "</color>/" + infoConfig.unlockNumber;
            }
            else if (infoConfig.unlockCoinType == "diamond")
            {
                // Current diamond count drives the colour: red when short, green when affordable.
                int diamondNum = UserData.DiamondNumber;
                UnlockCoin_OBJ.SetActive(true);
                UnlockCoin_Star_OBJ.SetActive(false);
                UnlockCoin_AD_OBJ.SetActive(false);
                UnlockCoin_Diamond_OBJ.SetActive(true);
                UnlockCoin_piece_OBJ.SetActive(false);
                UnlockCoin_Award_OBJ.SetActive(false);
                // Example: 50 diamonds against a cost of 80 shows "<color=red>50</color>/80"; 90
                // diamonds shows "<color=green>90</color>/80".
                if (diamondNum < infoConfig.unlockNumber)
                {
                    starNumber_Text.text = "<color=red>" + diamondNum + "</color>/" + infoConfig.unlockNumber;
                }
                else
                {
                    starNumber_Text.text = "<color=green>" + diamondNum + "</color>/" + infoConfig.unlockNumber;
                }
            }
            else if (infoConfig.unlockCoinType == "ad")
            {
                // Read from the PlayerPrefs key "ad_count"; 0 when nothing has been stored.
                int adcount = PlayerPrefs.GetInt("ad_count", 0);
                UnlockCoin_OBJ.SetActive(true);
                UnlockCoin_Star_OBJ.SetActive(false);
                UnlockCoin_AD_OBJ.SetActive(true);
                UnlockCoin_Diamond_OBJ.SetActive(false);
                UnlockCoin_piece_OBJ.SetActive(false);
                UnlockCoin_Award_OBJ.SetActive(false);
                if (adcount < infoConfig.unlockNumber)
                {
                    starNumber_Text.text = "<color=red>" + adcount + "</color>/" + infoConfig.unlockNumber;
                }
                else
                {
                    starNumber_Text.text = "<color=green>" + adcount + "</color>/" + infoConfig.unlockNumber;
                }
            }
        }
        else
        {
            // Unlocked non-star skins hide the whole cost area.
            UnlockCoin_OBJ.SetActive(false);
        }
    }

    /// <summary>
    /// Widens the background to 430 while keeping its height; whether the marker shows is the
    /// caller's choice, and ChooseItem passes !isLock.
    /// </summary>
    public void ChooseThisItem(bool isShowChooseImage = true)
    {
        chooseImage_Obj.SetActive(isShowChooseImage);
        spriteBG.sizeDelta = new Vector2(430f, spriteBG.sizeDelta.y);
    }

    /// <summary>
    /// Restores the width captured in Awake; the marker flag comes from the caller, so a card can
    /// stay marked after being cancelled.
    /// </summary>
    public void CancelChooseThisItem(bool isShowChooseImage = false)
    {
        chooseImage_Obj.SetActive(isShowChooseImage);
        spriteBG.sizeDelta = spriteBGSizeDelta;
    }

    public void Button_Choose()
    {
        AudioManager.Instance.PlaySFX("button");
         // Locked cards branch on unlock type; unlocked cards only close the buy button before
         // being chosen below.
         if (isLock)
        {
            Debug.LogWarning("infoConfig.unlockCoinType :" + infoConfig.unlockCoinType);
            if (infoConfig.unlockCoinType == "ShareLikeAward")
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "likeFB");
            }
            else if (infoConfig.unlockCoinType == "levelGemstonePiece")
            {
                Debug.LogWarning("levelGemstonePiece");
                // The hint key depends on the skin's map type, and unlockLevel + 1 is passed
                // along, e.g. unlockLevel 4 sends 5.
                if (infoConfig.levelMapType == LevelMapType.TraditionalForest.ToString())
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "piecesUnclok", infoConfig.unlockLevel + 1);
                if (infoConfig.levelMapType == LevelMapType.HallowmasType.ToString())
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "pleasePassHallowmasLevel", infoConfig.unlockLevel + 1);

            }
            else if (infoConfig.unlockCoinType == "star")
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "Lock");
            }
            else if (infoConfig.unlockCoinType == "diamond")
            { 
                Debug.Log("UserData.IsLoginSucess " + UserData.IsLoginSucess);
                // Checks run in order: enough diamonds first, then connection and login, and only
                // then the buy button opens; the purchase itself starts from the window's
                // Button_buy.
                if (UserData.DiamondNumber < infoConfig.unlockNumber)
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
                }
                else if (GALMETOR.NetworkManager.Instance.networkState != NetworkState.AldearyConnected || UserData.IsLoginSucess == false)
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
                }
                else
                {
                    win.OpenBuyButton(this);
                }
            }
            else if (infoConfig.unlockCoinType == "ad")
            {

                Debug.Log("UserData.IsLoginSucess " + UserData.IsLoginSucess);
                // Ad skins need the stored ad_count to reach unlockNumber and an active connection
                // and login before they unlock.
                if (PlayerPrefs.GetInt("ad_count", 0)< infoConfig.unlockNumber)
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noAD");
                }
                else if (GALMETOR.NetworkManager.Instance.networkState != NetworkState.AldearyConnected || UserData.IsLoginSucess == false)
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
                }
                else
                {
                    RoleChangeWindow rolewin = UIManager.Instance.GetUIWindowInCache<RoleChangeWindow>();
                    // The unlock is recorded first, then all cards are re-initialized so their
                    // lock states refresh, and this card is chosen before the player info event
                    // and buy button close.
                    PlayerPartUnlockDataController.Instance.Unlock(PlayerPartType.RoleSkin, infoConfig.id);


                    rolewin.roleChangeScrollViewControl.CreateRoleChangeItems();
                    this.Initialize(win, infoConfig);
                    rolewin.roleChangeScrollViewControl.ChooseItem(this);
                    GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                    rolewin.CloseBuyButton();
                }
            }
        }
         else
        {
            win.CloseBuyButton();
        }
        // Runs for every branch, so even a locked card is previewed; ChooseItem just does not
        // store it as the current choice.
        win.roleChangeScrollViewControl.ChooseItem(this);
    }

}
