/*
 * Login screen that subscribes to the login-success event while shown, hides itself on success and
 * then opens ShowPlayModelWindow. If the user is already logged in, it moves on at once; otherwise
 * it starts an automatic login when isAutoLogin is set.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;

public class LoginWindow : UIWindowBase
{

    public Button button_QQ;

    public Button button_Wechat;

    public Button button_Facebook;

    public Button button_Twitter;

    public Button button_XiaoMi;

    public Button button_GameCenter;

    public Button button_YK;

    public UIButtonSwitchSprite uiButtonSwitchSprite;

    public bool showMoreInIOS = true;

    /// <summary>
    /// When false, showing the window waits for Button_Login instead of logging in right away.
    /// </summary>
    [HideInInspector]
    public bool isAutoLogin = true;

    public LoginWindow()
    {
    }

    public override void Initialize()
    {
    }

    protected override void OnShowWindow()
    {
        GlobalEvent.AddEvent(EventEnum.LoginSucess, this.LoginSucess, false);
        if (UserData.IsLoginSucess)
        {
            this.LoginSucess();
        }
        else if (isAutoLogin) Button_Login();
    }

    public void Button_Login() { AdManager.GetInstence().DoLinLogin(); }

    protected override void OnShowWindowEnd()
    {
        GameLogicManager.instance.MainMenuMusic();
    }

    private void OffLineLogin()
    {
        // Offline mode is set first and then the normal success path runs, so the next window
        // opens the same way as after a real login.
        LoginController.SetOffLineState();
        this.LoginSucess();
    }

    protected override void OnHideWindow()
    {
        GlobalEvent.RemoveEvent(EventEnum.LoginSucess, this.LoginSucess);
    }

    private void LoginSucess(params object[] pars)
    {
        // ShowPlayModelWindow opens only from the hide-complete callback, after this window is
        // gone.
        UIManager.Instance.HideWindow(this, () => UIManager.Instance.OpenWindow<ShowPlayModelWindow>());
    }
}
