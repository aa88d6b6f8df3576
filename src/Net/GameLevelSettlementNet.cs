/// <summary>Sends the result of a level (MC 13); the callback gets the top-spot award (0: not the top spot), which the
/// server has credited: the diamonds include it from the answer on.</summary>
public class GameLevelSettlementNet : NetWorkSendReceiveBase
{
	public void SendLevelData(LevelMapType levelMapType, LevelData levelData, CallBack<int> callBack)
		=> Send(13, Msg("mapType", levelMapType.ToString(), "levelID", levelData.levelID, "useTime", levelData.useTime, "getStarNum", levelData.getStarNum),
			answer =>
			{
				if (Ok(answer)) UserData.DiamondNumber = Int(answer, "DiamondNumber");
				callBack?.Invoke(Int(answer, "awardDiamond"));
			});
}
