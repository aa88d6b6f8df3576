using System;
using System.Globalization;
using UnityEngine;
using GALMETOR;

/// <summary>
/// Keeps UserData.Stamina (PlayerPrefs "Stamina"; a first run starts full, or with a stamina already set): one a game; below the maximum (GameValueConfig
/// "maxStamina") one point comes back every "staminaRecoverTime" seconds, counted from the last recovery
/// (PlayerPrefs "StaminaRecoverTime", wall-clock seconds) so it goes on across restarts. Dispatches
/// UpdatePlayerStamina on a change and UpdatePlayerStaminaRecoverTimer ("mm:ss" left) each second.
/// </summary>
public class StaminaChangeController : MonoSingleton<StaminaChangeController>
{
    public const string StaminaKey = "Stamina";
    public const string RecoverTimeKey = "StaminaRecoverTime";
    public const int DefaultMaxStamina = 10;
    public const int DefaultRecoverSeconds = 300;

    private double anchorUnix;
    private float anchorRealtime;
    private double lastRecover;
    private int lastShownSecond = -1;

    public int MaxStamina { get { return ConfigValue("maxStamina", DefaultMaxStamina); } }
    public int RecoverSeconds { get { return Mathf.Max(1, ConfigValue("staminaRecoverTime", DefaultRecoverSeconds)); } }

    /// <summary>Wall-clock seconds, advancing with the engine's real time since this controller woke.</summary>
    private double Now { get { return anchorUnix + (Time.realtimeSinceStartup - anchorRealtime); } }

    protected override void Awake()
    {
        base.Awake();
        anchorUnix = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
        anchorRealtime = Time.realtimeSinceStartup;
        int saved = PlayerPrefs.GetInt(StaminaKey, -1);
        UserData.Stamina = saved >= 0 ? saved : UserData.Stamina > 0 ? UserData.Stamina : MaxStamina;
        PlayerPrefs.SetInt(StaminaKey, UserData.Stamina);
        if (!double.TryParse(PlayerPrefs.GetString(RecoverTimeKey, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out lastRecover))
            SetLastRecover(Now);
        Recover();
        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerStamina, UserData.Stamina);
    }

    public bool HaveStaminaToStartGame()
    {
        return UserData.Stamina > 0;
    }

    public bool CheckGreaterMaxStaminaNumber()
    {
        return UserData.Stamina >= MaxStamina;
    }

    public void GameStartCostStamina()
    {
        if (UserData.Stamina > 0) SetStaminaNum(UserData.Stamina - 1);
    }

    public void SetStaminaNum(int num)
    {
        if (UserData.Stamina >= MaxStamina && num < MaxStamina) SetLastRecover(Now);
        UserData.Stamina = Mathf.Max(0, num);
        PlayerPrefs.SetInt(StaminaKey, UserData.Stamina);
        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerStamina, UserData.Stamina);
    }

    /// <summary>Seconds until the next point, 0 at or above the maximum.</summary>
    public int LeftRecoverSeconds()
    {
        if (CheckGreaterMaxStaminaNumber()) return 0;
        return Mathf.Max(0, Mathf.CeilToInt((float)(lastRecover + RecoverSeconds - Now)));
    }

    void Update()
    {
        Recover();
        if (CheckGreaterMaxStaminaNumber()) { lastShownSecond = -1; return; }
        int left = LeftRecoverSeconds();
        if (left == lastShownSecond) return;
        lastShownSecond = left;
        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, Utils.GetTimeFormat(left, "00:00"));
    }

    private void Recover()
    {
        int max = MaxStamina;
        if (UserData.Stamina >= max) return;
        int points = (int)Math.Floor((Now - lastRecover) / RecoverSeconds);
        if (points <= 0) return;
        SetLastRecover(lastRecover + points * (double)RecoverSeconds);
        SetStaminaNum(Mathf.Min(max, UserData.Stamina + points));
    }

    private void SetLastRecover(double time)
    {
        lastRecover = time;
        PlayerPrefs.SetString(RecoverTimeKey, time.ToString("R", CultureInfo.InvariantCulture));
    }

    private static int ConfigValue(string key, int fallback)
    {
        GameValueConfig row = ConfigDataManager.GetConfig<GameValueConfig>().GetItemFromFieldValue("key", key);
        return row != null ? row.value : fallback;
    }
}
