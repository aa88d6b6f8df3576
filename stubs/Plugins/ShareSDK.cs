// Stand-in for ShareSDK (cn.sharesdk.unity3d): the platforms and a share call that logs and reports success.
using System;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        Unknown = 0,
        SinaWeibo = 1,
        WeChat = 22,
        QQ = 24,
        Facebook = 10,
        Twitter = 11,
        Instagram = 15,
    }

    public static class ShareSDK
    {
        /// <summary>Set (by a test) to answer that the user cancelled the share.</summary>
        public static bool Cancelled;

        /// <summary>Shares text and an image on a platform; the stand-in logs it and answers success (or cancel).</summary>
        public static void ShareContent(PlatformType platform, string text, string imagePath, Action<bool> done)
        {
            Debug.Log("ShareSDK.ShareContent " + platform + " " + text + " " + imagePath + (Cancelled ? " (cancelled)" : ""));
            if (done != null) done(!Cancelled);
        }
    }
}
