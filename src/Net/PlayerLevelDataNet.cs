/// <summary>Level records on the server: a level's top player (MC 11) and level unlocks for diamonds (MC 12).</summary>
public class PlayerLevelDataNet : NetWorkSendReceiveBase
{
	/// <summary>The callback gets the level's top player, null when nobody passed it yet.</summary>
	public void GetPlayerLevelTopOwnerData(int levelID, CallBack<LevelHighScorePlayer> callBack = null)
	{
		Send(11, Msg("mapType", GameRuntimeData.levelMapType.ToString(), "levelID", levelID), answer => callBack?.Invoke(!Ok(answer) ? null : new LevelHighScorePlayer
		{
			id = Str(answer, "id"), nickName = Str(answer, "nickName"), headIcon = Str(answer, "headIcon"), timeCost = Int(answer, "timeCost"), levelID = levelID,
		}));
	}

	/// <summary>The caller takes the diamonds locally; a refusal fetches the player info again.</summary>
	public void PlayerUnlockLevel(int levelID, int costDiamondNum)
	{
		Send(12, Msg("mapType", GameRuntimeData.levelMapType.ToString(), "levelID", levelID, "costDiamond", costDiamondNum), answer =>
		{
			if (!Ok(answer)) GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>().GetPlayerInfo();
		});
	}
}
