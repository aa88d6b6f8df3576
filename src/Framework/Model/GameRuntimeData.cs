/// <summary>State of the current run and of the session (games played, the chosen level and its result).</summary>
public static class GameRuntimeData
{
	public static int HighScore, GetCoinNum, GetDiamondNum, MadRunAward, resurgenceTimesInGame, getTopAwardDiamond;
	public static int playPVPNum, playEndlessNum, playLevelNum;
	public static float MaxDistance, TimeCost, MadRunEnergy, MadRunLastTime;
	public static bool IsMadRun, isTimeOut, isCaculateFirst3Star, isCheckHeightResult, dataEyeLastDie, isInitSuperSDKSuccess, PlayADInPVP;
	public static LevelMapType levelMapType;
	public static LevelMapModelInfo levelMapModelInfo;
	public static LevelData levalResultData, levalShowUnlockFXData;
	public static UnlockCondition unlockItem;
}
