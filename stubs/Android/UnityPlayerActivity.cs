// Stand-in for the device: the Android activity (SDK sign-in, ads, billing) that the game calls through AndroidJavaObject.
using System;
using UnityEngine;

namespace com.unity3d.player
{
    /// <summary>
    /// Answers each call as the device's SDK would: to the GameObject "IxroLorSDKInterface", by method name, on the
    /// main thread at the next frame. Billing answers unpaid unless a test sets Paid.
    /// </summary>
    public class UnityPlayerActivity
    {
        /// <summary>Only a test sets this: pay then completes and hands over a receipt.</summary>
        public static bool Paid = false;
        private static int orderCount = 0;

        /// <summary>The device's account id: env GAME_ACCOUNT_ID, default "player1".</summary>
        public static string AccountId
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("GAME_ACCOUNT_ID");
                return string.IsNullOrEmpty(id) ? "player1" : id;
            }
        }

        public void init() { Answer("OnSDKInitComplate"); }
        public void login() { Answer("OnLoginComplate", AccountId); }
        public string getChannel() { return "standin"; }
        public bool isSupportVideo() { return true; }

        public void showVideo(string adName)
        {
            Debug.Log("device: video " + adName + " plays to the end");
            Answer("OnvideoShow");
            Answer("OnvideoReward");
            Answer("OnvideoClose");
        }

        public void showInterstial(string adName)
        {
            Debug.Log("device: interstitial " + adName);
            Answer("OnInterstialShow");
            Answer("OnInterstialClose");
        }

        public void showBanner(string adName, int position, int width, int height, int margin)
        {
            Debug.Log("device: banner " + adName + " shown (" + position + ", " + width + "x" + height + ")");
        }

        public void hideBanner() { Debug.Log("device: banner hidden"); }

        public void onBackPressed() { Answer("exitGame"); }

        public void pay(string goodsId, string goodsName, int money, int count, string extra1, string extra2)
        {
            Debug.Log("device: pay " + goodsId + " " + goodsName + " " + money + (Paid ? " (paid)" : " (not paid)"));
            if (!Paid)
            {
                Engine.Post(() => IABPayManager.PayCancelled(goodsId));
                return;
            }
            string receipt = "{\"productId\":\"" + goodsId + "\",\"orderId\":\"order-" + (++orderCount) + "\"}";
            Answer("OnPayComplate");
            Engine.Post(() => IABPayManager.PayComplete(goodsId, receipt));
        }

        private static void Answer(string method, string arg = null)
        {
            Engine.Post(() =>
            {
                GameObject target = GameObject.Find("IxroLorSDKInterface");
                if (target == null) { Debug.Log("device: no IxroLorSDKInterface for " + method); return; }
                if (arg == null) target.SendMessage(method);
                else target.SendMessage(method, arg);
            });
        }
    }
}
