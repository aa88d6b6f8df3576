/*
 * Settings panel that toggles music and sound effects, opens the control-mode chooser, logs the
 * player out and closes with an animation. Initialize syncs the two indicator objects with the
 * stored switches, builds and plays the opening animation and tries to show an ad. Button_Exit
 * reuses that animation to close the window.
 */
using UnityEngine;

using GALMETOR;
using cn.sharesdk.unity3d;
using DG.Tweening;

public class SettingWindow : UIWindowBase
{
    /// <summary>
    /// 背景图片 颜色渐变至
    /// </summary>
    private float n_toColor = 1f;

    /// <summary>
    /// 描述背景图和大背景图移动方式。
    /// </summary>
	private Vector3 v3_bgFrom = new Vector3(1300, 0, 0);
    private Vector3 v3_bgTo = new Vector3(0, 0, 0);

    //定义loadingBar弹出位置及区域大小
    private Vector3 v2_sizeFrom = new Vector2(237, -635);
    /// <summary>
    /// Declared as Vector3 but given Vector2 values, so z becomes 0 through the implicit
    /// conversion.
    /// </summary>
    private Vector3 v2_sizeTo = new Vector2(237, -338);

    public GameObject closedMusic;
    public GameObject closedSFX;
    private AniUIOpen01 aniUI;

    public GameObject go_black;
    public GameObject go_lightBG;
    public GameObject go_Mask;
    public GameObject go_closeButton;

    public override void Initialize()
    {
        // Each indicator object is active exactly when its sound switch is on.
        closedMusic.SetActive(AudioManager.Instance.GetSwitchSound(SoundType.Music));
        closedSFX.SetActive(AudioManager.Instance.GetSwitchSound(SoundType.SFX));

        aniUI = new AniUIOpen01();
        aniUI.Initialize(go_black, n_toColor, go_lightBG, v3_bgFrom, v3_bgTo, v2_sizeFrom, v2_sizeTo, go_Mask, go_closeButton);

        aniUI.OpenAni(delegate (object[] o)////动画打开,回调
        {
        }
        );

        AdManager.GetInstence().TryPlayAD("main_szgg_", (b) =>
        {
        }, true);
    }

    //背景音乐开关
    public void Button_music()
    {
        AudioManager.Instance.PlaySFX("button", -1, 1, false);
        // Flips the stored switch and writes it back, then sets the indicator from the same value
        // so the two stay in sync.
        bool value = !AudioManager.Instance.GetSwitchSound(SoundType.Music);
        AudioManager.Instance.SetSwitchSound(SoundType.Music, value);
        closedMusic.SetActive(value);
    }

    //音效开关
    public void Button_sfx()
    {
        AudioManager.Instance.PlaySFX("button",-1,1,false);
        bool value = !AudioManager.Instance.GetSwitchSound(SoundType.SFX);
        AudioManager.Instance.SetSwitchSound(SoundType.SFX, value);
        closedSFX.SetActive(value);
    }

    //注销
    public void Button_logout()
    {
        AudioManager.Instance.PlaySFX("button",-1,1,false);
        LoginController.Logout();
        // Closes this window first, then hides the play-mode window; only once that finishes does
        // it open the login window with isAutoLogin set to false.
        UIManager.Instance.HideWindow(this, null, true);
        UIManager.Instance.HideWindow("ShowPlayModelWindow", delegate() {
            UIManager.Instance.OpenWindow<LoginWindow>(delegate(UIWindowBase win) {
                ((LoginWindow)win).isAutoLogin = false;
            });
        });
    }

	//游戏操作方式
	public void Button_Control(){
        DataLogManager.GetInstence().Event("控制设置",null);
        AudioManager.Instance.PlaySFX("button",-1,1,false);
        UIManager.Instance.OpenWindow<ControlModelChooseWindow>();

        // The banner is hidden whenever the control chooser is opened.
        AdManager.GetInstence().HideBanner();
    }

    //退出
    public override void Button_Exit()
    {
        // While the control chooser is open and visible, exit only hides the banner and keeps this
        // window open.
        var control_win = UIManager.Instance.GetUIWindowInCache<ControlModelChooseWindow>();
        if (control_win != null && !control_win.isHide)
        {
            AdManager.GetInstence().HideBanner();
            return;
        }

        AudioManager.Instance.PlaySFX("button", -1, 1, false);

        // If Initialize never ran there is no animation, so the window hides at once; otherwise it
        // hides in the close animation's callback.
        if (aniUI == null)
        {
            UIManager.Instance.HideWindow(this, null, false);
        }
        else
        {
            aniUI.CloseAni(delegate (object[] o) ////动画关闭,回调
            {
                UIManager.Instance.HideWindow(this, null, false);
            }
          );
        }

        AdManager.GetInstence().HideBanner();
    }
}
