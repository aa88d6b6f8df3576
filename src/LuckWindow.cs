/*
 * Lucky-wheel window with six prize sectors read from AdManager's mes_luck data under the keys "1"
 * to "6". Showing the window checks the network and that data, resets the wheel to zero, fills the
 * sectors and shows the stamina, diamond and remaining-spin counts. A spin picks a prize by
 * weighted random, skipping prizes that CheckLuckCanGet rejects, then rotates the wheel five or
 * six full turns to land on that sector. Only when the rotation ends does it send the reward and
 * use up a spin. The run flag blocks new spins while one is turning.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;
using HutongGames.PlayMaker;
using GALMETOR;

public class LuckWindow : UIWindowBase
{
    public UnityEngine.UI.Button button_back;
    public UnityEngine.UI.Text info_text;


    public Transform rot_bg;

    public UnityEngine.UI.Text txt_time;

    public UnityEngine.UI.Text txt_title;

    public UnityEngine.UI.Button btn_arrow;

    /// <summary>
    /// 钻石
    /// </summary>
    public Text diamondText;

    /// <summary>
    /// 体力
    /// </summary>
    public Text StaminaValue;

    public Text staminaTimer;

    /// <summary>
    /// True from the start of a spin until its rotation callback, so repeated clicks cannot stack
    /// spins.
    /// </summary>
    private bool run;
    /// <summary>
    /// Rotation the next spin starts from; set to the last landing angle and reset to zero each
    /// time the window is shown.
    /// </summary>
    Vector3 startAngle = Vector3.zero;
    protected override void OnHideWindow()
    {
        base.OnHideWindow();
        rot_bg.transform.localRotation = Quaternion.identity;
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
    }

    protected override void OnShowWindow()
    {
        // Any early return skips base.OnShowWindow, the event subscriptions and the item setup.
        if (!GameLogicManager.NetWorkStateCheck(true))
        {
            return;
        }
        if (AdManager.GetInstence().mes_luck == null)
        {
            return;
        }

        if (AdManager.GetInstence().mes_luck["des"] == null)
        {
            return;
        }

        base.OnShowWindow();

        startAngle = Vector3.zero;

        GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);

        //重置体力值
        UpdatePlayerStamina(UserData.Stamina);
        UpdatePlayerInfo();

        rot_bg.transform.localRotation = Quaternion.identity;

        InstItems();

        UpdateLuckNum();
    }

    /// <summary>
    /// Weighted pick: r is a whole number in [0, sum of rates), and the items are walked while
    /// adding up their rates until r falls in one. With rates 10, 20, 30, 40, 50 and 50 the sum is
    /// 200, and r = 35 passes 0–10 and 10–30 and lands in 30–60, giving index 2. If CheckLuckCanGet
    /// rejects the item, pos resets and a new r is drawn.
    /// </summary>
    void GetRate(out Dictionary<string, object> ite, out int index)
    {
        int i = 1;
        Dictionary<string, object> src = AdManager.GetInstence().mes_luck;

        List<Dictionary<string, object>> list_item = new List<Dictionary<string, object>>();

        // Items are read under the keys "1" to "6" into list positions 0 to 5, so a returned index
        // matches sector ite_index.
        for (; i < 7; i++)
        {
            Dictionary<string, object> iitem = src[i.ToString()] as Dictionary<string, object>;
            list_item.Add(iitem);
        }

        int max = 0;

        max = list_item.Sum(item => int.Parse(item["rate"].ToString()));


        float r = UnityEngine.Random.Range(0, max);

        int pos = 0;

        int n = 0;

        int cot = list_item.Count;

        Dictionary<string, object> _item = null;

        bool canGet = false;

        while (true)
        {
            for (i = 0; i < cot; i++)
            {
                _item = list_item[i];
                int lim = pos + int.Parse(_item["rate"].ToString());
                if (r >= pos && r < lim)
                {
                    n = i;
                    UnityEngine.Debug.Log("<color=red>===>" + i + "  " + _item["des"] + "</color>");
                    UnityEngine.Debug.Log(pos + "=OK=>" + r + "  " + n);
                    if (AdManager.GetInstence().CheckLuckCanGet(_item["item"].ToString()))
                    {
                        canGet = true;
                    }

                    break;
                }

                pos += int.Parse(_item["rate"].ToString());
            }

            if (canGet)
            {
                break;
            }

            pos = 0;
            r = UnityEngine.Random.Range(0, max);
        }

        ite = _item;
        index = n;
    }

    void UpdateLuckNum()
    {
        txt_time.text = AdManager.GetInstence().GetLuckNum().ToString();
    }

    void InstItems()
    {
        Dictionary<string, object> src = AdManager.GetInstence().mes_luck;

        string title = src["des"].ToString();
        // The configured title stores line breaks as a literal backslash-n, which is turned into a
        // real newline here.
        txt_title.text = title.Replace("\\n", "\n");

        for (int i = 1; i < 7; i++)
        {
            Dictionary<string, object> item = src[i.ToString()] as Dictionary<string, object>;
            int j = i - 1;

            // Sector children are found by path, so the wheel prefab must contain ite_0 to ite_5,
            // each with matching txt_ite_N and img_icon_N children.
            Transform ite_txt = rot_bg.FindChild(string.Format("ite_{0}/txt_ite_{1}", j, j));
            Transform img_icon = rot_bg.FindChild(string.Format("ite_{0}/img_icon_{1}", j, j)); ;

            UnityEngine.UI.Text txt = ite_txt.GetComponent<UnityEngine.UI.Text>();
            UnityEngine.UI.Image ico = img_icon.GetComponent<UnityEngine.UI.Image>();
            txt.text = item["des"].ToString();

            ico.sprite = Resources.Load<Sprite>(item["icon"].ToString());
        }
    }

    public void Button_Stamina()
    {
        DataLogManager.GetInstence().Event("大厅体力");

        AudioManager.Instance.PlaySFX("button");

        if (GameLogicManager.NetWorkStateCheck(true))
        {
            UIManager.Instance.OpenWindow<StaminaStoreWindow>();
        }
    }

    //钻石商店
    public void Button_DiamondShop()
    {
        DataLogManager.GetInstence().Event("精灵石按钮");

        if (CameraFade.Instance.isFading)
            return;

        AudioManager.Instance.PlaySFX("button");

        DiamondStoreWindow.OpenDiamondStore();
    }

    public void Btn_Back()
    {
        UIManager.Instance.HideWindow(this, null, false);
    }

    //更新体力
    private void UpdatePlayerStamina(params object[] pars)
    {
        StaminaValue.text = pars[0].ToString();

        // When the stamina check passes, the recovery timer text is cleared.
        if (MonoSingleton<StaminaChangeController>.Instance.CheckGreaterMaxStaminaNumber())
        {
            UpdatePlayerStaminaRecoverTimer(string.Empty);
        }
    }

    private void UpdatePlayerInfo(params object[] objs)
    {
        diamondText.text = UserData.DiamondNumber.ToString();
    }

    private void UpdatePlayerStaminaRecoverTimer(params object[] pars)
    {
        // The timer text is optional; a missing reference is skipped.
        if (staminaTimer)
        {
            staminaTimer.text = pars[0].ToString();
        }
    }

    public void Btn_arrow_click()
    {
        if (GameLogicManager.NetWorkStateCheck(true))
        {
            // With no spins left, only a hint is shown and the wheel does not move.
            if (AdManager.GetInstence().GetLuckNum() == 0)
            {
                UIManager.Instance.OpenWindow<SmallHintWindow>(delegate(UIWindowBase win) { var w = (win as SmallHintWindow); w.ShowInTop(); w.Initialize(3, "抽奖次数已用完"); });
                return;
            }
            if (run)
            {
                return;
            }

            run = true;
            //根据权重值随机抽出奖项


            Dictionary<string, object> item = null;

            int index = 0;

            GetRate(out item, out index);


            // Integer Random.Range excludes its upper bound, so turns is 5 or 6, and the rotation
            // takes 0.7 s per turn.
            int turns = UnityEngine.Random.Range(5, 7);

            Vector3 fullTurns = Vector3.back * 360 * turns;


            // Each sector is 60 degrees; the random offset of -20 to 19 degrees keeps the pointer
            // inside the sector. Example: index 2, 5 turns and an offset of 10 give a z of -1800 +
            // 120 - 10 = -1690.
            Vector3 endAngle = Vector3.forward * index * 60 + Vector3.back * UnityEngine.Random.Range(-20, 20);

            Vector3 targetAngle = fullTurns + endAngle;

            AnimSystem.StopAnim(this.rot_bg.gameObject);
            AnimSystem.Rotate(this.rot_bg.gameObject, startAngle, targetAngle, 0.7f * turns, InteType.InoutCubic, RepeatType.Once, true, (objs) =>
            {
                // The next spin starts from endAngle, which equals the landing angle modulo 360,
                // so the wheel does not jump.
                startAngle = endAngle;
                run = false;

                // The reward is sent and a spin is used only after the wheel stops, so closing the
                // window mid-spin depends on the animation callback still firing.
                AdManager.GetInstence().SendLuckReward(item);

                AdManager.GetInstence().DecLuckNum();
                UpdateLuckNum();
            });
        }
        else
        {
            UIManager.Instance.OpenWindow<SmallHintWindow>(delegate(UIWindowBase win) { var w = (win as SmallHintWindow); w.ShowInTop(); w.Initialize(3, "请连接网络"); });
        }

    }
}
