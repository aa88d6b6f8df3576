/*
 * Shows a leaderboard window. Initialize asks the ranking message controller for the global or
 * friend list, and the reply comes back through the UpdateRankListGlobal or
 * UpdateRankListMyFriends event, which is subscribed only while the window is shown. Each non-null
 * reply destroys all existing rows and builds a fresh RankingListItem copy of the item template
 * under content for each entry. The loading indicator shows only while no rows exist and is turned
 * off as soon as a list arrives. Showing the window also hides the main menu's logo and infos and
 * sets its isShowRankingListWin flag.
 */
using UnityEngine;
using System.Collections.Generic;
using GALMETOR;
public class RankingListWindow : UIWindowBase {
    public Transform content;
    public GameObject item;
    public GameObject loading;
    List<GameObject> uiItem = new List<GameObject>();
    /// <summary>
    /// Last list received from either event; null when the event argument is not a
    /// List&lt;CharacterDataItem&gt;.
    /// </summary>
    List<CharacterDataItem> rankList;
    public void Initialize(bool isGlobalRank) {
        // When not connected the hint is shown, but execution continues and the request below is
        // still sent.
        if(NetworkManager.Instance.networkState != NetworkState.AldearyConnected)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
        }
        RankingListMessageControl rankingListMessageControl = NetworkManager.Instance.
          GetMessageController<RankingListMessageControl>();
        if (isGlobalRank)
        {
             rankingListMessageControl.GetGlobalRankingList();
        }
        else
        {
            rankingListMessageControl.GetFriendRankingList();
        }
        // Rows from an earlier request stay visible without the loading overlay until the new list
        // replaces them.
        if (uiItem.Count == 0) {
            loading.SetActive(true);
        }
        else {
            loading.SetActive(false);
        }
        ShowInTop();

    }

    protected override void OnShowWindow()
    {
        GlobalEvent.AddEvent(EventEnum.UpdateRankListGlobal, UpdateRankListGlobal);
        GlobalEvent.AddEvent(EventEnum.UpdateRankListMyFriends, UpdateRankListFriends);

        MainMenuWindow mainMenuWindow = UIManager.Instance.GetUIWindowInCache<MainMenuWindow>();
        mainMenuWindow.SetLogoAndInfosIsActive(false);
        mainMenuWindow.isShowRankingListWin = true;
    }

    void UpdateRankListGlobal(params object[] lists) {
        // The list is expected as the first event argument; any other type sets rankList to null
        // and leaves the current rows untouched.
        rankList = lists[0] as List<CharacterDataItem>;
        if (rankList == null) {
            return;
        }
        // Old rows are destroyed first so repeated replies do not stack rows on top of each other.
        ClearItems();
        loading.SetActive(false);
        for (int i = 0; i < rankList.Count; i++) {
            GameObject _item = Instantiate(item);
            _item.SetActive(true);
            RankingListItem rankingListItem = _item.GetComponent<RankingListItem>();
            rankingListItem.Initialize(rankList[i].nickName, rankList[i].score.ToString(), rankList[i].rank.ToString(), rankList[i].headIcon, rankList[i].ID);
            // Passing false keeps the template's local layout values instead of its world position
            // when moved under content.
            _item.transform.SetParent(content, false);
            uiItem.Add(_item);
        }
    }
    void UpdateRankListFriends(params object[] lists) {
        rankList = lists[0] as List<CharacterDataItem>;
        if (rankList == null) {
            return;
        }
        ClearItems();
        loading.SetActive(false);
        for (int i = 0; i < rankList.Count; i++) {
            GameObject _item = Instantiate(item);
            _item.SetActive(true);
            RankingListItem rankingListItem = _item.GetComponent<RankingListItem>();
            rankingListItem.Initialize(rankList[i].nickName, rankList[i].score.ToString(), rankList[i].rank.ToString(), rankList[i].headIcon, rankList[i].ID);
            _item.transform.SetParent(content, false);
            uiItem.Add(_item);
        }
    }
    /// <summary>
    /// Destroys each row object and then empties the list, so uiItem.Count is zero afterwards and
    /// Initialize shows loading again.
    /// </summary>
    void ClearItems() {
        for (int i = 0; i < uiItem.Count; i++) {
            Destroy(uiItem[i]);
        }
        uiItem.Clear();
    }
    /// <summary>
    /// Pairs with the subscriptions in OnShowWindow, so replies arriving while the window is hidden
    /// do not rebuild rows.
    /// </summary>
    protected override void OnHideWindow() {
        GlobalEvent.RemoveEvent(EventEnum.UpdateRankListGlobal, UpdateRankListGlobal);
        GlobalEvent.RemoveEvent(EventEnum.UpdateRankListMyFriends, UpdateRankListFriends);
    }
}
