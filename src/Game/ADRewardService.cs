using System.Collections.Generic;
using UnityEngine;
using GALMETOR;

/// <summary>
/// The lobby's free-reward timer: LeftCountTime is the cooldown left on the reward ad of the first ADRewardConfig
/// row (AdManager's own cooldown of that ad, at most the row's coolingTimePlayOnce), finished when it can be
/// watched again. Also plays the interstitial ads after level and endless runs (the other rows' keys).
/// </summary>
public class ADRewardService : TimerRunStript
{
    private static ADRewardService instance;

    public static ADRewardService Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject("ADRewardService").AddComponent<ADRewardService>();
            return instance;
        }
    }

    public static ADRewardConfig Row(int index)
    {
        List<ADRewardConfig> rows = ConfigDataManager.GetConfig<ADRewardConfig>();
        return index < rows.Count ? rows[index] : null;
    }

    public static void PlayInterstitialADInLevel() { PlayInterstitial(1); }

    public static void PlayInterstitialADInEndless() { PlayInterstitial(2); }

    /// <summary>No tips: a refused interstitial (count spent, cooling down, switched off) just does not show.</summary>
    private static void PlayInterstitial(int row)
    {
        ADRewardConfig conf = Row(row);
        if (conf != null) AdManager.GetInstence().TryPlayAD(conf.key, null, false);
    }

    void Awake()
    {
        if (instance == null) instance = this;
        ADRewardConfig conf = Row(0);
        Init(conf != null ? conf.coolingTimePlayOnce : 0, null, false);
        Update();
    }

    void Update()
    {
        ADRewardConfig conf = Row(0);
        if (conf == null) { StopTimer(); LeftCountTime = 0; return; }
        int left = PlayerPrefs.GetInt(conf.key + "cd", 0) - AdManager.GetInstence().GetTimeStap();
        LeftCountTime = Mathf.Clamp(left, 0, conf.coolingTimePlayOnce);
        isFinish = LeftCountTime <= 0;
        isRunning = !isFinish;
    }
}
