using System.Collections.Generic;

/// <summary>Level records on the server: a level's top player (MC 11) and level unlocks for diamonds (MC 12).</summary>
public class PlayerLevelDataNet : NetWorkSendReceiveBase
{
    /// <summary>The last known top player per level of the current map type (null: nobody passed it yet).</summary>
    public static Dictionary<int, LevelHighScorePlayer> TopPlayers = new Dictionary<int, LevelHighScorePlayer>();

    public void GetPlayerLevelTopOwnerData(int levelID)
    {
        GetPlayerLevelTopOwnerData(levelID, null);
    }

    public void GetPlayerLevelTopOwnerData(int levelID, CallBack<LevelHighScorePlayer> callBack)
    {
        Send(11, Msg("mapType", GameRuntimeData.levelMapType.ToString(), "levelID", levelID), (answer) =>
        {
            LevelHighScorePlayer top = null;
            if (Ok(answer))
            {
                top = new LevelHighScorePlayer();
                top.id = Str(answer, "id");
                top.nickName = Str(answer, "nickName");
                top.headIcon = Str(answer, "headIcon");
                top.timeCost = Int(answer, "timeCost");
                top.levelID = levelID;
            }
            TopPlayers[levelID] = top;
            if (callBack != null)
                callBack(top);
        });
    }

    /// <summary>The caller takes the diamonds locally; a refusal fetches the player info again.</summary>
    public void PlayerUnlockLevel(int levelID, int costDiamondNum)
    {
        Send(12, Msg("mapType", GameRuntimeData.levelMapType.ToString(), "levelID", levelID, "costDiamond", costDiamondNum), (answer) =>
        {
            if (!Ok(answer))
                GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>().GetPlayerInfo();
        });
    }
}
