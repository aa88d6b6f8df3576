/*
 * Share menu that posts the stored imagePath to Facebook or Twitter through ShareSDKController
 * with the current game model. In the editor, a button only dispatches ShareSuccess. On a device,
 * the matching share method is stored as the permission callback before askPermission is called,
 * and the share runs directly when askPermission returns true.
 */
using UnityEngine;
using GALMETOR;
using cn.sharesdk.unity3d;

public class ShareMenuWindow : UIWindowBase
{
    [HideInInspector]
    public string imagePath;

    public void Button_Facebook_share()
    {
        if (Application.isEditor)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShareSuccess);
        }
        else
        {
            Unity2AndroidPermission.Instance.callBackk = Facebook_share;
            if (Unity2AndroidPermission.Instance.askPermission())
            {
                Facebook_share();
            }
        }
    }

    public void Button_Twitter_share()
    {
        if (Application.isEditor)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShareSuccess);
        }
        else
        {
            Unity2AndroidPermission.Instance.callBackk = Twitter_share;
            if (Unity2AndroidPermission.Instance.askPermission())
            {
                Twitter_share();
            }
        }
    }

    void Facebook_share(bool res = true)
    {
        ShareSDKController.Instance.TryShareMessage(imagePath, PlatformType.Facebook.ToString(), GameLogicManager.instance.currentGameModel);
    }
    void Twitter_share(bool res = true)
    {
        ShareSDKController.Instance.TryShareMessage(imagePath, PlatformType.Twitter.ToString(), GameLogicManager.instance.currentGameModel);
    }

    public void Button_Close()
    {
        UIManager.Instance.HideWindow(this, null, false);
    }

    /// <summary>
    /// Exiting works the same as pressing Close.
    /// </summary>
    public override void Button_Exit()
    {
        Button_Close();
    }
}
