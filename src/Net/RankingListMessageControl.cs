using System.Collections.Generic;

/// <summary>Asks the server for the ranking lists (MC 15 global, MC 16 friends); answers come as UpdateRankListGlobal / UpdateRankListMyFriends with a List&lt;CharacterDataItem&gt;.</summary>
public class RankingListMessageControl : NetWorkSendReceiveBase
{
    public void GetGlobalRankingList()
    {
        Send(15, Msg(), (answer) => GlobalEvent.DispatchEvent(EventEnum.UpdateRankListGlobal, ToList(answer)));
    }

    public void GetFriendRankingList()
    {
        Send(16, Msg(), (answer) => GlobalEvent.DispatchEvent(EventEnum.UpdateRankListMyFriends, ToList(answer)));
    }

    private static List<CharacterDataItem> ToList(Dictionary<string, object> answer)
    {
        List<CharacterDataItem> list = new List<CharacterDataItem>();
        List<object> rows = answer.ContainsKey("list") ? answer["list"] as List<object> : null;
        if (rows == null)
            return list;
        foreach (object o in rows)
        {
            Dictionary<string, object> row = o as Dictionary<string, object>;
            if (row == null)
                continue;
            CharacterDataItem item = new CharacterDataItem();
            item.ID = Str(row, "ID");
            item.nickName = Str(row, "nickName");
            item.headIcon = Str(row, "headIcon");
            item.score = Int(row, "score");
            item.rank = Int(row, "rank");
            list.Add(item);
        }
        return list;
    }
}
