/*
 * Hosts the skin and trail selection screen. OnAwake hands the window to the scroll view control,
 * Initialize builds the cards and records star unlocks, and OnShowWindowEnd turns on a separate
 * RoleChangeCamera, turns off cameraServer's object and reselects the saved skin and trail before
 * opening the skin panel. Cards call OpenBuyButton to register which card the buy button belongs
 * to; Button_buy then opens the unlock dialog for the skin or the trail depending on which panel
 * playerPartType says is open. Hiding restores cameraServer and drops the UpdatePlayerInfo
 * listener that keeps the diamond count current.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GALMETOR;
public class RoleChangeWindow : UIWindowBase {
   
    public RoleChangeScrollViewControl roleChangeScrollViewControl;
    public Text AdditionEffectDescription_Text;
    /// <summary>
    /// 关卡一的星
    /// </summary>
    public Text starNum_Text;
    /// <summary>
    /// 解锁玩家的对话框
    /// </summary>
    public RoleChange_UnlockDialog unlockDialog_OBJ;
    /// <summary>
    /// 右侧滑动的动画组件
    /// </summary>
    public DoTweenAnimtions scrollView_right_Anim;
    /// <summary>
    /// 左侧滑动的动画组件
    /// </summary>
    public DoTweenAnimtions scrollView_left_Anim;
    /// <summary>
    /// 显示钻石数的文本
    /// </summary>
    public Text showDiamondNumberText;
    public GameObject button_buy_obj;
    /// <summary>
    /// 显示购买按钮上面的价格
    /// </summary>
    public Text button_buy_Text;

    /// <summary>
    /// Looked up by name once and cached; switched on when shown and off when hidden.
    /// </summary>
    private GameObject RoleChangeCamera;

    /// <summary>
    /// "HangPoint" child of the camera, cached on first show and used when the trail panel opens.
    /// </summary>
    private Transform hangPoint;

    /// <summary>
    /// Cards last passed to OpenBuyButton; Button_buy uses one of them according to playerPartType.
    /// </summary>
    private RoleChangeItem skinItemChoose;
    private TrailChangeItem trailItemChoose;

    public GameObject button_ContentOpen_right;
    public GameObject button_ContentOpen_left;

  
    /// <summary>
    /// Which panel is open, set by the two content buttons and read by Button_buy.
    /// </summary>
    public PlayerPartType playerPartType;
    protected override void OnAwake()
    {
        this.roleChangeScrollViewControl.Initialize(this);
    }

    public override void Initialize()
    {
        unlockDialog_OBJ.gameObject.SetActive(false);
        this.starNum_Text.text = string.Empty + UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest);
       
       // Star skins take their state from the star count directly, so recording star unlocks after
       // the cards are built does not change what they show.
       this.roleChangeScrollViewControl.CreateRoleChangeItems();
       this.roleChangeScrollViewControl.SaveLookUnlockRecord();
        UpdatePlayerInfo();
    }
   
    
     protected override void OnShowWindowEnd()
    {
        if (RoleChangeCamera ==null)
        {
            RoleChangeCamera= GetInstanceObject.GetInstance("RoleChangeCamera");
        }
        RoleChangeCamera.SetActive(true);
        if (hangPoint == null)
        {
            // FindChild with a plain name searches only direct children of the camera.
            hangPoint = RoleChangeCamera.transform.FindChild("HangPoint");
        }

        cameraServer.instance.gameObject.SetActive(false);
        int savePlayerID = MultiplayerObjectManager.GetSavePlayerID();
        // The skin is chosen before the trail because the trail choice reads the Player component
        // from the preview object that the skin choice creates.
        RoleChangeItem item= this.roleChangeScrollViewControl.GetRoleChangeItemByPlayerID(savePlayerID);
        this.roleChangeScrollViewControl.ChooseItem(item);

       
       int useTrailID = PlayerPrefs.GetInt("useTrailID", 0);
        this.roleChangeScrollViewControl.ChooseItem(this.roleChangeScrollViewControl.GetTrailChangeItemByID(useTrailID));
        // Opening the skin panel selects the current skin again, rebuilding the preview.
        Button_ContentOpen_right();

        // The ad result is ignored by the empty callback.
        AdManager.GetInstence().TryPlayAD("main_xxgg_", ((bool isClicked) =>
        {
            
        }), true);

    }
   
    protected override void OnShowWindow()
    {
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, this.UpdatePlayerInfo);
    }

    protected override void OnHideWindow()
    {
        RoleChangeCamera.SetActive(false);
        cameraServer.instance.gameObject.SetActive(true);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, this.UpdatePlayerInfo);
    }

    /// <summary>
    /// The params signature lets this method serve both as an event handler and as a direct call.
    /// </summary>
    void UpdatePlayerInfo(params object[] objs)
    {
    
        this.showDiamondNumberText.text =UserData.DiamondNumber.ToString();
    }

 
    public void OpenBuyButton(RoleChangeItem item)
    {
        this.button_buy_obj.SetActive(true);
        skinItemChoose = item;
        // Price text is "X" plus the cost, e.g. unlockNumber 80 shows "X80".
        this.button_buy_Text.text ="X"+ item.infoConfig.unlockNumber;
    }

    public void OpenBuyButton(TrailChangeItem item)
    {
        this.button_buy_obj.SetActive(true);
        trailItemChoose = item;
        this.button_buy_Text.text = "X" + item.infoConfig.unlockNumber;
    }


    public void CloseBuyButton()
    {
        button_buy_obj.SetActive(false);
    }
    /// <summary>
    /// 显示解锁界面，菜单
    /// </summary>
    /// <param name="item"></param>
    public void ShowUnlockDialog(RoleChangeItem item)
    {
        unlockDialog_OBJ.gameObject.SetActive(true);
        unlockDialog_OBJ.Initialize(item, PlayerPartType.RoleSkin);
    }
    public void ShowUnlockDialog(TrailChangeItem item)
    {
        unlockDialog_OBJ.gameObject.SetActive(true);
        unlockDialog_OBJ.Initialize(item,PlayerPartType.TrailEffect);
    }

    /// <summary>
    /// Returns true when some skin's unlockNumber is met by the star count and its
    /// "PlayerLookUnlockRecord" plus id PlayerPrefs flag is still 0; checks every skin regardless
    /// of unlock type.
    /// </summary>
    public static bool IsLookUnlockRecordNew()
    {
        List<PlayerSkinInfoConfig> skinLists = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
        for (int i = 0; i < skinLists.Count; i++)
        {
            int starCount = UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest);
            if (starCount >= skinLists[i].unlockNumber
                && PlayerPrefs.GetInt("PlayerLookUnlockRecord" + skinLists[i].id, 0) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    public void Button_ContentOpen_right()
    {

        // The right panel opens and the left closes, with the left open button shown again only
        // after its close animation finishes.
        this.playerPartType = PlayerPartType.RoleSkin;
        this.CloseBuyButton();
        AudioManager.Instance.PlaySFX("button");
        this.button_ContentOpen_right.SetActive(false);
        this.scrollView_right_Anim.PlayAnim("Open", this.scrollView_right_Anim.transform);
        this.scrollView_left_Anim.PlayAnim("Close", this.scrollView_left_Anim.transform, () =>
        {
            this.button_ContentOpen_left.SetActive(true);
        });
        this.roleChangeScrollViewControl.ChooseItem(this.roleChangeScrollViewControl.currentChooseSkinItem);
    }

    public void Button_ContentOpen_left()
    {
        this.playerPartType = PlayerPartType.TrailEffect;
        this.CloseBuyButton();
        AudioManager.Instance.PlaySFX("button");
        this.button_ContentOpen_left.SetActive(false);
        this.scrollView_left_Anim.PlayAnim("Open", this.scrollView_left_Anim.transform);
        this.scrollView_right_Anim.PlayAnim("Close", this.scrollView_right_Anim.transform, () =>
        {
            this.button_ContentOpen_right.SetActive(true);
        });
        // Hangs the preview player on the camera's hang point; needs the preview object created by
        // a skin choice.
        Player player = roleChangeScrollViewControl.playerObj.GetComponentInChildren<Player>();
        player.HangSomeThing(hangPoint, 140);
    }
    public override void Button_Exit()
    {
        // While the unlock dialog is open, Exit answers the dialog with No instead of closing the
        // window.
        if (unlockDialog_OBJ.gameObject.activeSelf)
        {
            unlockDialog_OBJ.Button_dialog_No();
            AdManager.GetInstence().HideBanner();
        }
        else
        {
            AudioManager.Instance.PlaySFX("button");
            // After the fade and hide, the preview is destroyed, the saved player object is
            // recreated at a fixed position and ShowPlayModelWindow opens.
            CameraFade.Instance.FadeInToOut(0.4f, 0.3f, 0.3f, () =>
            {
                UIManager.Instance.HideWindow(this, () =>
                {
                    Destroy(roleChangeScrollViewControl.playerObj);
                    GameObject obj = MultiplayerObjectManager.ChangePlayerObject(MultiplayerObjectManager.GetSavePlayerID());
                    obj.transform.position = new Vector3(600, 690, 0);
                    UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
                });
            });
            AdManager.GetInstence().HideBanner();
        }
    }
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    public void Button_DiamondShop()
    {
        AudioManager.Instance.PlaySFX("button");
        DiamondStoreWindow.OpenDiamondStore();
    }
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    public void Button_buy()
    {
        // Each stored card is set only by OpenBuyButton, so buying relies on a card tap that
        // opened the buy button first.
        if (playerPartType == PlayerPartType.RoleSkin)
        {
            this.ShowUnlockDialog(skinItemChoose);
        }
        else if (playerPartType == PlayerPartType.TrailEffect)
        {
            this.ShowUnlockDialog(trailItemChoose);
        }
    }
}
