/// <summary>Sends the result of a level (MC 13); the callback gets the top-spot award (0: not the top spot).</summary>
public class GameLevelSettlementNet : NetWorkSendReceiveBase
{
	public void SendLevelData(LevelMapType levelMapType, LevelData levelData, CallBack<int> callBack)
		=> Send(13, Msg("mapType", levelMapType.ToString(), "levelID", levelData.levelID, "useTime", levelData.useTime, "getStarNum", levelData.getStarNum),
			answer => callBack?.Invoke(Int(answer, "awardDiamond")));
}
