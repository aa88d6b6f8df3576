// Stand-in for ShareSDK (cn.sharesdk.unity3d): the platforms the game names and a share call that logs and reports it done.
using System;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        Unknown = 0,
        Facebook = 10,
        Twitter = 11,
    }

    public static class ShareSDK
    {
        /// <summary>Shares text and an image on a platform, then calls done; the stand-in logs it.</summary>
        public static void ShareContent(PlatformType platform, string text, string imagePath, Action done)
        {
            Debug.Log("ShareSDK.ShareContent " + platform + " " + text + " " + imagePath);
            done();
        }
    }
}
