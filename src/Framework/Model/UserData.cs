using UnityEngine;

/// <summary>The signed-in player's data (filled by the login and the server's answers) and local choices.</summary>
public static class UserData
{
	public static string ID = string.Empty, nickName = string.Empty;
	public static int characterID, DiamondNumber, Stamina, HighScore;
	public static bool IsLoginSucess, IsShared, TestModel;
	public static OperationModle operationModle = (OperationModle)Mathf.Max(0, PlayerPrefs.GetInt("OperationModle", 0));
	private static PlayerLevelData levelData;

	public static PlayerLevelData playerLevelData
	{
		get => levelData ?? (levelData = PlayerLevelData.LoadPlayerLevelDataFromLocal());
		set => levelData = value;
	}
}
