/*
 * Asks the server for the global or the friends ranking and turns the answer's list into
 * CharacterDataItem objects, which are sent out through GlobalEvent.
 */
using System.Collections.Generic;

/// <summary>Ranking lists (MC 15 global, MC 16 friends), answered as UpdateRankListGlobal / UpdateRankListMyFriends with a List&lt;CharacterDataItem&gt;.</summary>
public class RankingListMessageControl : NetWorkSendReceiveBase
{
	public void GetGlobalRankingList() => Send(15, Msg(), answer => GlobalEvent.DispatchEvent(EventEnum.UpdateRankListGlobal, ToList(answer)));

	public void GetFriendRankingList() => Send(16, Msg(), answer => GlobalEvent.DispatchEvent(EventEnum.UpdateRankListMyFriends, ToList(answer)));

	private static List<CharacterDataItem> ToList(Dictionary<string, object> answer)
	{
		var list = new List<CharacterDataItem>();
		// A missing or non-list list field, and rows that are not objects, are skipped, so a bad
		// answer dispatches an empty or shorter list instead of failing.
		if (answer.TryGetValue("list", out object rows) && rows is List<object> items)
			foreach (object o in items)
				if (o is Dictionary<string, object> row)
					list.Add(new CharacterDataItem { ID = Str(row, "ID"), nickName = Str(row, "nickName"), headIcon = Str(row, "headIcon"), score = Int(row, "score"), rank = Int(row, "rank") });
		return list;
	}
}
