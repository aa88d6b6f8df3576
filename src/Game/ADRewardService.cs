using UnityEngine;
using GALMETOR;

/// <summary>
/// The lobby's free-reward timer: the cooldown left on the first ADRewardConfig row's ad (AdManager's, at most the row's
/// coolingTimePlayOnce). Also plays the interstitials after level and endless runs (the next two rows).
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

    static ADRewardConfig Row(int index) { return ConfigDataManager.GetConfig<ADRewardConfig>()[index]; }

    public static void PlayInterstitialADInLevel() { PlayInterstitial(1); }

    public static void PlayInterstitialADInEndless() { PlayInterstitial(2); }

    /// <summary>No tips: a refused interstitial (count spent, cooling down, switched off) just does not show.</summary>
    private static void PlayInterstitial(int row)
    {
        AdManager.GetInstence().TryPlayAD(Row(row).key, null, false);
    }

    void Awake() { Update(); }

    void Update()
    {
        ADRewardConfig conf = Row(0);
        int left = PlayerPrefs.GetInt(conf.key + "cd", 0) - AdManager.GetInstence().GetTimeStap();
        LeftCountTime = Mathf.Clamp(left, 0, conf.coolingTimePlayOnce);
        isFinish = LeftCountTime <= 0;
    }
}
