using UnityEngine;

/// <summary>
/// The signed-in player's data (filled by the login and the server's answers) and local choices.
/// </summary>
public static class UserData
{
    public static string ID;
    public static string nickName;
    public static int characterID;
    public static int DiamondNumber;
    public static int Stamina;
    public static int HighScore;
    public static bool IsLoginSucess;
    public static bool IsShared;
    public static bool TestModel;
    public static OperationModle operationModle;
    private static PlayerLevelData levelData;

    static UserData()
    {
        Reset();
    }

    /// <summary>The level records, loaded from the local file on first use.</summary>
    public static PlayerLevelData playerLevelData
    {
        get { return levelData ?? (levelData = PlayerLevelData.LoadPlayerLevelDataFromLocal()); }
        set { levelData = value; }
    }

    /// <summary>Back to a signed-out player; the saved choices are read again from PlayerPrefs and files.</summary>
    public static void Reset()
    {
        ID = string.Empty;
        nickName = string.Empty;
        characterID = 0;
        DiamondNumber = 0;
        Stamina = 0;
        HighScore = 0;
        IsLoginSucess = false;
        IsShared = false;
        TestModel = false;
        operationModle = (OperationModle)Mathf.Max(0, PlayerPrefs.GetInt("OperationModle", 0));
        levelData = null;
    }
}
