/*
 * Confirmation dialog for unlocking a role skin or a trail effect with diamonds. One Initialize
 * overload must run first: it stores the item, its config and the part type, loads the icon and
 * shows the price. On Yes the dialog checks the connection and login, opens a waiting window and
 * sends the unlock request for the stored part type. A successful unlock is recorded, diamonds are
 * deducted, the spending is logged and the RoleChangeWindow list is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;

public class RoleChange_UnlockDialog : MonoBehaviour {
	public Image headSprite;
	public Text m_costDiamondNum;
	
	public PlayerSkinInfoConfig skinConfig;
	public PlayerTrailInfoConfig trailConfig;
	private RoleChangeItem skinItem;
	private TrailChangeItem trailItem;
	private PlayerPartType partType;
	/// <summary>
	/// 初始化
	/// </summary>
	public void Initialize(RoleChangeItem item, PlayerPartType partType) {
		this.skinConfig = item.infoConfig;
		this.skinItem = item;
		this.partType = partType;
		// The icon arrives later through the callback and becomes a sprite covering the whole
		// texture with a centered pivot; if no data comes back, the previous sprite stays.
		ResourcesManager.Instance.LoadResourcesDataAsync(this.skinConfig.iconPath, (data) => {
			if(data.MemoryData != null) {
				var texture = (Texture2D)data.MemoryData;
				this.headSprite.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
		});
		// The price label is the unlock cost after an "X", so an unlockNumber of 200 shows "X200".
		this.m_costDiamondNum.text = "X"+this.skinConfig.unlockNumber;
	}

	/// <summary>
	/// Fills trailConfig and trailItem, which only the TrailEffect branch of Button_dialog_Yes
	/// reads.
	/// </summary>
	public void Initialize(TrailChangeItem item, PlayerPartType partType) {
		this.trailConfig = item.infoConfig;
		this.trailItem = item;
		this.partType = partType;
		ResourcesManager.Instance.LoadResourcesDataAsync(this.trailConfig.iconPath, (data) => {
			if(data.MemoryData != null) {
				var texture = (Texture2D)data.MemoryData;
				this.headSprite.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
		});
		this.m_costDiamondNum.text = "X"+this.trailConfig.unlockNumber;
	}
	/// <summary>
	/// Buttons the dialog_ yes.
	/// </summary>
	public void Button_dialog_Yes()
	{
		AudioManager.Instance.PlaySFX("button",-1,1,false);
		// Without a connected network state and a successful login, nothing is sent and only a
		// hint is shown.
		if(NetworkManager.Instance.networkState != NetworkState.AldearyConnected || !UserData.IsLoginSucess) {
			GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[1]{"plaeaseConnectToServer"});
			return;
		}
		var rolewin = UIManager.Instance.GetUIWindowInCache<RoleChangeWindow>();
		UIManager.Instance.OpenWindow<ShowWaringDialogWindow>(delegate(UIWindowBase win) {
			((ShowWaringDialogWindow)win).Initialize(string.Empty, true);
			
			// Each branch reads only the config and item set by the matching Initialize overload.
			if(partType == PlayerPartType.RoleSkin) { 
				var roleChangeNet = NetworkManager.Instance.GetMessageController<RoleChangeNet>();
				roleChangeNet.UnlockRoleAction(skinConfig.id, skinConfig.unlockNumber, 2, delegate(bool result) {
					if(result){
						Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.RoleSkin, skinConfig.id);
						// Diamonds are subtracted locally only after the server reports success,
						// so a failed request leaves the local balance unchanged.
						UserData.DiamondNumber -= skinConfig.unlockNumber;
						DataLogManager.GetInstence().Event("皮肤消耗统计", skinConfig.unlockNumber.ToString());
						DataLogManager.GetInstence().Event("精灵石总消耗统计", skinConfig.unlockNumber.ToString());
						// The list is rebuilt before the item is reinitialized and chosen, so the
						// chosen entry shows its unlocked state.
						rolewin.roleChangeScrollViewControl.CreateRoleChangeItems();
						skinItem.Initialize(skinItem.win, skinConfig);
						rolewin.roleChangeScrollViewControl.ChooseItem(skinItem);
						GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
						rolewin.CloseBuyButton();
					}else{
						GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[1]{"unlockFail"});
					}
					// Runs on both outcomes and closes the waiting window opened above.
					UIManager.Instance.HideWindow("ShowWaringDialogWindow");
				});
			}else if(partType == PlayerPartType.TrailEffect){
				var trailChangeNet = NetworkManager.Instance.GetMessageController<TrailChangeNet>();
				trailChangeNet.UnlockTrailAction(trailConfig.id, trailConfig.unlockNumber, 2, delegate(bool result) {
					if(result){
						Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.TrailEffect, trailConfig.id);
						UserData.DiamondNumber -= trailConfig.unlockNumber;
						DataLogManager.GetInstence().Event("拖尾消耗统计", trailConfig.unlockNumber.ToString());
						DataLogManager.GetInstence().Event("精灵石总消耗统计", trailConfig.unlockNumber.ToString());
						rolewin.roleChangeScrollViewControl.CreateRoleChangeItems();
						trailItem.Initialize(trailItem.win, trailConfig);
						rolewin.roleChangeScrollViewControl.ChooseItem(trailItem);
						GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
						rolewin.CloseBuyButton();
					}else{
						GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[1]{"unlockFail"});
					}
					UIManager.Instance.HideWindow("ShowWaringDialogWindow");
				});
			}
		});
		// Hides this dialog right after asking for the waiting window, without waiting for the
		// server reply.
		gameObject.SetActive(false);
	}

	public void Button_dialog_No()
	{
		AudioManager.Instance.PlaySFX("button",-1,1,false);
		gameObject.SetActive(false);
	}
}
