/*
 * Gameplay tuning constants: initial map difficulty, monster countdown, map load and unload
 * distances, mad-run energy cap and duration, monster distance, sound pitch timing, and camera
 * sizes for normal and mad running plus a player camera offset.
 */
using UnityEngine;

public class GameConfig{
    public const int InitMapDifficultyLevel = -1;
    //怪物倒计时
    public const int monsterCountDownTime = 10;
    //地图跟随距离 易卡精度 降低玩家跟随
    public const float mapLoadDistance = 1200;
    //地图清除距离
    public const float mapUnLoadDistance = 8000;
    //emoji大爆炸的范围
    public const float MadRunEnergyMax = 8000;
    //怪物怒吼的范围
    public const float MaxMonsterDistance = 2000;
    //怪物怒吼的 Emoji显示时间 进狂暴模式 变色 倒计时 提醒
    public const float madRunMaxTime = 20;

    //音高缓存的最大时效 超时自动重置为1
    public const float SFXPitchClearCD = 1;
    //音高自动提高的最大时效 超时自动重置为1
    public const float SFXPitchAddPerCombo = 0.1f;

    //相机参数
    public const float normalRunCameraSize = 320;
    public const float madRunCameraSize = 580;
    //玩家相机偏移random
    public static Vector3 playerCameraSkewing = new Vector3(200, 0, 0);
}
