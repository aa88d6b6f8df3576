/// <summary>The game's GlobalEvent keys.</summary>
public enum EventEnum
{
	/// <summary>
	/// These keys are dispatched through GlobalEvent. For example, StaminaChangeController sends
	/// UpdatePlayerStamina with the new stamina value and UpdatePlayerStaminaRecoverTimer with a
	/// formatted countdown string.
	/// </summary>
	LoginSucess, UpdatePlayerInfo, UpdatePlayerLevelData, UpdatePlayerScore, UpdatePlayerStamina, UpdatePlayerStaminaRecoverTimer,
	UpdateRankListGlobal, UpdateRankListMyFriends, ShowSmallHintDialog, ShowLoadingDialog, ShowMonstorTips, GameStart,
	GuideTouchUICommand, ItemCollectInfo, MagnetEnd, MoreCoinEnd, MonstorMadRunStart, MonstorMadRunEnd, PlayerResurgence,
	waitResurgence, backToMainMenu, RecordFileReceiveSuccess, ShareSuccess, PAYOK, downLoadProgress,
}
