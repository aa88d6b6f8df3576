/// <summary>
/// State of the current run and of the session (counts of games played, the chosen level and its result).
/// </summary>
public static class GameRuntimeData
{
    public static int HighScore;
    public static float MaxDistance;
    public static int GetCoinNum;
    public static int GetDiamondNum;
    public static int MadRunAward;
    public static float TimeCost;
    public static bool IsMadRun;
    public static float MadRunEnergy;
    public static float MadRunLastTime;
    public static int resurgenceTimesInGame;
    public static bool isTimeOut;
    public static bool isCaculateFirst3Star;
    public static bool isCheckHeightResult;
    public static bool dataEyeLastDie;
    public static bool isInitSuperSDKSuccess;
    public static bool PlayADInPVP;
    public static int getTopAwardDiamond;
    public static int playPVPNum;
    public static int playEndlessNum;
    public static int playLevelNum;
    public static LevelMapType levelMapType;
    public static LevelMapModelInfo levelMapModelInfo;
    public static LevelData levalResultData;
    public static LevelData levalShowUnlockFXData;
    public static UnlockCondition unlockItem;

    public static void Reset()
    {
        HighScore = 0; MaxDistance = 0f; GetCoinNum = 0; GetDiamondNum = 0; MadRunAward = 0; TimeCost = 0f;
        IsMadRun = false; MadRunEnergy = 0f; MadRunLastTime = 0f; resurgenceTimesInGame = 0; isTimeOut = false;
        isCaculateFirst3Star = false; isCheckHeightResult = false; dataEyeLastDie = false; isInitSuperSDKSuccess = false;
        PlayADInPVP = false; getTopAwardDiamond = 0; playPVPNum = 0; playEndlessNum = 0; playLevelNum = 0;
        levelMapType = LevelMapType.TraditionalForest; levelMapModelInfo = null; levalResultData = null;
        levalShowUnlockFXData = null; unlockItem = null;
    }
}
