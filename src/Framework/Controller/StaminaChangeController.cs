/*
 * Stamina is kept in PlayerPrefs together with the time of the last recovery point, stored as Unix
 * seconds. Awake reads UtcNow once as an anchor; Now then adds the engine's realtimeSinceStartup
 * elapsed since that anchor. Awake restores stamina, sets the recovery time if none is stored, and
 * adds the points earned while the game was closed. Update keeps recovering points and, while
 * below max, broadcasts the countdown whenever its whole second changes. Spending from full
 * restarts the recovery clock.
 */
using System;
using System.Globalization;
using UnityEngine;
using GALMETOR;

/// <summary>
/// UserData.Stamina (PlayerPrefs "Stamina"; a first run starts full): one a game; below GameValueConfig "maxStamina" one point
/// returns every "staminaRecoverTime" seconds from the last recovery (PlayerPrefs "StaminaRecoverTime", wall clock).
/// </summary>
public class StaminaChangeController : MonoSingleton<StaminaChangeController>
{
	public const string StaminaKey = "Stamina", RecoverTimeKey = "StaminaRecoverTime";
	private double anchorUnix;
	private float anchorRealtime;
	private double lastRecover;
	private int lastShownSecond = -1;

	public int MaxStamina => ConfigValue("maxStamina");
	public int RecoverSeconds => ConfigValue("staminaRecoverTime");

	/// <summary>Wall-clock seconds, advancing with the engine's real time.</summary>
	private double Now => anchorUnix + (Time.realtimeSinceStartup - anchorRealtime);

	protected override void Awake()
	{
		base.Awake();
		anchorUnix = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
		anchorRealtime = Time.realtimeSinceStartup;
		int saved = PlayerPrefs.GetInt(StaminaKey, -1);
		// A saved value wins. Without one, a positive UserData.Stamina is kept, and only zero or
		// below starts at max. The result is then written back.
		UserData.Stamina = saved >= 0 ? saved : UserData.Stamina > 0 ? UserData.Stamina : MaxStamina;
		PlayerPrefs.SetInt(StaminaKey, UserData.Stamina);
		// A missing or unparsable stored time starts the recovery clock now.
		if (!double.TryParse(PlayerPrefs.GetString(RecoverTimeKey, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out lastRecover))
			SetLastRecover(Now);
		Recover();
		GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerStamina, UserData.Stamina);
	}

	public bool HaveStaminaToStartGame() => UserData.Stamina > 0;

	public bool CheckGreaterMaxStaminaNumber() => UserData.Stamina >= MaxStamina;

	public void GameStartCostStamina()
	{
		if (UserData.Stamina > 0) SetStaminaNum(UserData.Stamina - 1);
	}

	public void SetStaminaNum(int num)
	{
		// Dropping from full restarts the clock, so the first point comes a full interval after
		// stamina falls, not at once from an old stored time.
		if (UserData.Stamina >= MaxStamina && num < MaxStamina) SetLastRecover(Now);
		UserData.Stamina = Mathf.Max(0, num);
		PlayerPrefs.SetInt(StaminaKey, UserData.Stamina);
		GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerStamina, UserData.Stamina);
	}

	/// <summary>
	/// For example, lastRecover 1000, an interval of 300 and Now 1250.4 give ceil(49.6) = 50
	/// seconds.
	/// </summary>
	public int LeftRecoverSeconds() => CheckGreaterMaxStaminaNumber() ? 0 : Mathf.Max(0, Mathf.CeilToInt((float)(lastRecover + RecoverSeconds - Now)));

	void Update()
	{
		Recover();
		if (CheckGreaterMaxStaminaNumber()) { lastShownSecond = -1; return; }
		int left = LeftRecoverSeconds();
		// The event fires only when the displayed second changes, not every frame.
		if (left == lastShownSecond) return;
		lastShownSecond = left;
		GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, Utils.GetTimeFormat(left, "00:00"));
	}

	private void Recover()
	{
		int max = MaxStamina;
		if (UserData.Stamina >= max) return;
		// For example, an interval of 300 with 950 seconds elapsed gives 3 points. lastRecover
		// then moves forward 900 seconds, so the remaining 50 count toward the next point.
		int points = (int)Math.Floor((Now - lastRecover) / RecoverSeconds);
		if (points <= 0) return;
		SetLastRecover(lastRecover + points * (double)RecoverSeconds);
		// Stamina is below max here, so SetStaminaNum does not reset the clock. Min caps a long
		// absence at max.
		SetStaminaNum(Mathf.Min(max, UserData.Stamina + points));
	}

	private void SetLastRecover(double time)
	{
		lastRecover = time;
		// The "R" format round-trips, so the stored time parses back to the same double.
		PlayerPrefs.SetString(RecoverTimeKey, time.ToString("R", CultureInfo.InvariantCulture));
	}

	private static int ConfigValue(string key) => ConfigDataManager.GetConfig<GameValueConfig>().GetItemFromFieldValue("key", key).value;
}
