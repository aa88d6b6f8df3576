/*
 * Daily sign-in popup: Initialize records the diamond award, fills the labels, loads the diamond
 * icon, sends the sign-in message and starts the open animation. The animation is an AniUIOpen01
 * built from the start and target values held here; when it finishes, an AniDiamondMove component
 * is added to fly the diamonds. Closing plays the reverse animation before hiding, and hiding asks
 * the server for fresh player info. SignInNet holds the single outgoing sign-in message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GALMETOR;

public class SignInWindow : UIWindowBase
{
    #region 界面组件
    /// <summary>
    /// 获得钻石数量
    /// </summary>
    public Text T_diamondNum;
    private int awardDiamond;

    /// <summary>
    /// 父物体, 方便做效果
    /// </summary>
    public GameObject DiamonParent;
    /// <summary>
    /// 界面介绍文字(暂定)
    /// </summary>
    public Text T_Introduce;
    /// <summary>
    /// 获得钻石显示图片
    /// </summary>
    public Image I_Diamond;

    #endregion
    #region 界面动画

    //淡入黑色c色
    // --背景如果黑
    //--目标背景 Color.black
    //--开始color;
    private float n_toColor = 1f;

    //--光打开
    //--开始位置
    //--目标重点
    //--开始大小
    //--目标大小
    //--背景遮罩
    public GameObject go_black;

    /// <summary>
    /// 移动光的背景
    /// </summary>
    public GameObject go_lightBG;

    /// <summary>
    /// 移动遮罩背景
    /// </summary>
    public GameObject go_Mask;
    //--关闭按钮打开
    public GameObject go_closeButton;


    /// <summary>
    /// Start and target values handed to AniUIOpen01 for the light background's position and size.
    /// </summary>
    private Vector3 v3_bgFrom = new Vector3(1300, 0, 0);
    private Vector3 v3_bgTo = Vector3.zero;
    private Vector3 v2_sizeFrom = new Vector2(187, -640);
    private Vector2 v2_sizeTo = new Vector2(187, -327);
    #endregion

    #region 对外和项目相关接口
    AniUIOpen01 aniUI;
    public static bool isOpen = false;

    /// <summary>
    /// 对外签到接口
    /// </summary>
    /// <param name="diamondNum">获得钻石数量</param>
    public void Initialize(int diamondNum)
    {
        // The diamond image stays hidden until the async icon load succeeds, and then it takes the
        // texture's native size.
        I_Diamond.gameObject.SetActive(false);
        awardDiamond = diamondNum;
        T_diamondNum.text = awardDiamond.ToString();
        T_Introduce.text = UILangLocalManager.GetText("SinginIntroduce");
        ResourcesManager.Instance.LoadResourcesDataAsync("Icons/DiamondStoreIcons/cz_01", (ResourceAssetData data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D iconTexture = (Texture2D)data.MemoryData;
                I_Diamond.sprite = Sprite.Create(iconTexture, new Rect(0.0f, 0.0f, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
                I_Diamond.SetNativeSize();
                I_Diamond.gameObject.SetActive(true);
            }
        });
        // The sign-in is reported to the server as soon as the window is initialized, before the
        // animation starts.
        SignInNet netController = NetworkManager.Instance.GetMessageController<SignInNet>();
        netController.SingInSuccess();


        Open_DiamondAni(diamondNum);


    }




    #endregion

    #region 初始化
    /// <summary>
    /// 初始化UI
    /// </summary>
    protected void AniInitialize()
    {
        // Puts the animated parts in their start state: transparent black, the light background at
        // its start size and position, an opaque masked parent and a hidden close button.
        go_black.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        go_lightBG.GetComponent<RectTransform>().sizeDelta = v2_sizeFrom;
        go_lightBG.GetComponent<RectTransform>().localPosition = v3_bgFrom;
        go_Mask.transform.parent.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        go_Mask.transform.parent.GetComponent<Mask>().enabled = true;
        go_closeButton.SetActive(false);
    }


    #endregion

    #region 动画
    /// <summary>
    /// 开始动画
    /// </summary>
    /// <param name="n_Diamond">获得钻石数量</param> 
    public void Open_DiamondAni(int n_Diamond)
    {
        // A new AniUIOpen01 is created on every call and kept in aniUI for Button_close.
        aniUI = new AniUIOpen01();
        aniUI.Initialize(go_black, n_toColor, go_lightBG, v3_bgFrom, v3_bgTo, v2_sizeFrom, v2_sizeTo, go_Mask, go_closeButton);
        aniUI.OpenAni(delegate (object[] o)
        {
            // Settings go through the static Initialize first; then a new component is added to
            // this window and started.
            AniDiamondMove.Initialize(this, n_Diamond, new Vector3(0, 0, -36), 0.5f, DiamonParent, false);
            AniDiamondMove aniDiamond = gameObject.AddComponent<AniDiamondMove>();
            aniDiamond.BeginDiamonAni();
        });

    }


    #endregion

    protected override void OnHideWindow()
    {
        LoginMessageNet messageController = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        // The callback is null, so the request is sent on hide without waiting for a reply.
        messageController.GetPlayerInfo(null);
        
    }
    public void Button_close()
    {
        isOpen = false;
        // aniUI is null only if Open_DiamondAni never ran; in that case the window hides at once
        // without a close animation.
        if (aniUI == null)
        {
            UIManager.Instance.HideWindow("SignInWindow");
            return;
        }

        aniUI.CloseAni(delegate (object[] o)
        {
            //--dg:: 界面消失
            UIManager.Instance.HideWindow("SignInWindow");

        });
    }
    public override void Button_Exit()
    {
        // Exit goes through the same close path, including the animation.
        Button_close();
    }
}




//--封包相关

public class SignInNet : NetWorkSendReceiveBase
{
    /// <summary>
    /// Sends one message whose payload is only the MC code, with no diamond amount.
    /// </summary>
    public void SingInSuccess()
    {
        Dictionary<string, object> tableSendData = new Dictionary<string, object>();
        tableSendData.Add("MC", 39);
        SendMessage(tableSendData);
    }

}
