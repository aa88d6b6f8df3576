/*
 * Represents one trail-effect entry in the role change window's scroll list. Initialize stores the
 * config, loads its icon asynchronously and computes the lock state from the unlock controller,
 * showing the cost widgets that match the config's unlockCoinType. Button_Choose handles taps: for
 * locked entries it shows a hint, opens the window's buy button for diamond costs, or unlocks
 * directly for ad costs once the stored ad count is high enough. Every tap ends by selecting the
 * item in the window's scroll view. ChooseThisItem widens the background and CancelChooseThisItem
 * restores it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrailChangeItem : MonoBehaviour
{
	public UnityEngine.UI.Image headSprite;

	public UnityEngine.UI.Text starNumber_Text;

	public GameObject UnlockCoin_OBJ;

	public GameObject UnlockCoin_Star_OBJ;

	public GameObject UnlockCoin_Diamond_OBJ;

	public GameObject UnlockCoin_Award_OBJ;

	public GameObject chooseBtn_Obj;

	public GameObject chooseImage_Obj;

	public RectTransform spriteBG;

	public GameObject UnlockCoin_AD_OBJ;

	public bool isLock;

	public PlayerTrailInfoConfig infoConfig;

	[HideInInspector]
	public RoleChangeWindow win;

	/// <summary>
	/// Original background size, captured in Awake so CancelChooseThisItem can undo the 430-wide
	/// selection width.
	/// </summary>
	private Vector2 spriteBGSizeDelta;

	private void Awake()
	{
		this.spriteBGSizeDelta = this.spriteBG.sizeDelta;
		this.chooseImage_Obj.SetActive(false);
	}

	public void Initialize(RoleChangeWindow win, PlayerTrailInfoConfig infoConfig)
	{
		this.infoConfig = infoConfig;
		this.win = win;
		// The icon arrives later through the callback. The cast assumes the loaded asset is a
		// Texture2D, and a null MemoryData leaves the previous sprite in place.
		ResourcesManager.Instance.LoadResourcesDataAsync(infoConfig.iconPath, delegate(ResourceAssetData data)
		{
			if (data.MemoryData != null)
			{
				Texture2D texture2D = (Texture2D)data.MemoryData;
				this.headSprite.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
			}
		});
		this.ShowLockOrUnlockState(infoConfig);
	}

	private void ShowLockOrUnlockState(PlayerTrailInfoConfig infoConfig)
	{
		// isLock is recomputed on every call, so re-running Initialize after an unlock refreshes
		// the widgets.
		this.isLock = !Singleton<PlayerPartUnlockDataController>.Instance.IsUnlock(PlayerPartType.TrailEffect, infoConfig.id);
		if (this.isLock)
		{
			if (infoConfig.unlockCoinType == "ShareLikeAward")
			{
				this.UnlockCoin_OBJ.SetActive(false);
				this.UnlockCoin_Star_OBJ.SetActive(false);
				this.UnlockCoin_Diamond_OBJ.SetActive(false);
				this.UnlockCoin_AD_OBJ.SetActive(false);
				this.UnlockCoin_Award_OBJ.SetActive(true);
			}
			else if (infoConfig.unlockCoinType == "levelGemstonePiece")
			{
				this.UnlockCoin_OBJ.SetActive(true);
				this.UnlockCoin_Star_OBJ.SetActive(true);
				this.UnlockCoin_Diamond_OBJ.SetActive(false);
				this.UnlockCoin_Award_OBJ.SetActive(false);
				this.UnlockCoin_AD_OBJ.SetActive(false);
				// This path shows a literal 0 in red against the required count, for example
				// "<color=red>0</color>/5".
				this.starNumber_Text.text = string.Concat(new object[]
				{
					"<color=red>",
					0,
					"</color>/",
					infoConfig.unlockNumber
				});
			}
			else if (infoConfig.unlockCoinType == "diamond")
			{
				int diamondNumber = UserData.DiamondNumber;
				this.UnlockCoin_OBJ.SetActive(true);
				this.UnlockCoin_Star_OBJ.SetActive(false);
				this.UnlockCoin_Diamond_OBJ.SetActive(true);
				this.UnlockCoin_Award_OBJ.SetActive(false);
				this.UnlockCoin_AD_OBJ.SetActive(false);
				// The rich-text count is red below the cost and green at or above it: with 50
				// diamonds and an unlockNumber of 100, the label reads
				// "<color=red>50</color>/100".
				if (diamondNumber < infoConfig.unlockNumber)
				{
					this.starNumber_Text.text = string.Concat(new object[]
					{
						"<color=red>",
						diamondNumber,
						"</color>/",
						infoConfig.unlockNumber
					});
				}
				else
				{
					this.starNumber_Text.text = string.Concat(new object[]
					{
						"<color=green>",
						diamondNumber,
						"</color>/",
						infoConfig.unlockNumber
					});
				}
			}
			else if (infoConfig.unlockCoinType == "ad")
			{
				// Uses the same colouring, based on the ad count stored in PlayerPrefs under
				// "ad_count".
				int adCount = PlayerPrefs.GetInt("ad_count", 0);
				this.UnlockCoin_OBJ.SetActive(true);
				this.UnlockCoin_Star_OBJ.SetActive(false);
				this.UnlockCoin_Diamond_OBJ.SetActive(false);
				this.UnlockCoin_Award_OBJ.SetActive(false);
				this.UnlockCoin_AD_OBJ.SetActive(true);
				if (adCount < infoConfig.unlockNumber)
				{
					this.starNumber_Text.text = string.Concat(new object[]
					{
						"<color=red>",
						adCount,
						"</color>/",
						infoConfig.unlockNumber
					});
				}
				else
				{
					this.starNumber_Text.text = string.Concat(new object[]
					{
						"<color=green>",
						adCount,
						"</color>/",
						infoConfig.unlockNumber
					});
				}
			}
		}
		else
		{
			// Unlocked entries hide the whole cost group; a locked entry with an unrecognised
			// unlockCoinType leaves the widgets as they were.
			this.UnlockCoin_OBJ.SetActive(false);
		}
	}

	public void ChooseThisItem(bool isShowChooseImage = true)
	{
		this.chooseImage_Obj.SetActive(isShowChooseImage);
		this.spriteBG.sizeDelta = new Vector2(430f, this.spriteBG.sizeDelta.y);
	}

	public void CancelChooseThisItem(bool isShowChooseImage = false)
	{
		this.chooseImage_Obj.SetActive(isShowChooseImage);
		this.spriteBG.sizeDelta = this.spriteBGSizeDelta;
	}

	public void Button_Choose()
	{
		AudioManager.Instance.PlaySFX("button", -1f, 1f, false);
		if (this.isLock)
		{
			Debug.LogWarning("infoConfig.unlockCoinType :" + this.infoConfig.unlockCoinType);
			if (this.infoConfig.unlockCoinType == "ShareLikeAward")
			{
				GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[]
				{
					"likeFB"
				});
				Debug.LogWarning("ShareLikeAward");
			}
			else if (this.infoConfig.unlockCoinType == "levelGemstonePiece")
			{
				Debug.LogWarning("levelGemstonePiece");
				// The two map-type checks are independent, and a map type matching neither shows
				// nothing. The hint passes unlockLevel + 1 as the level number, so a config value
				// of 4 shows level 5.
				if (this.infoConfig.levelMapType == LevelMapType.TraditionalForest.ToString())
				{
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[]
					{
						"piecesUnclok",
						this.infoConfig.unlockLevel + 1
					});
				}
				if (this.infoConfig.levelMapType == LevelMapType.HallowmasType.ToString())
				{
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[]
					{
						"pleasePassHallowmasLevel",
						this.infoConfig.unlockLevel + 1
					});
				}
			}
			else if (this.infoConfig.unlockCoinType == "diamond")
			{
				// A purchase needs enough diamonds plus a connected, logged-in network state; only
				// then does the window's buy button open for this item.
				if (UserData.DiamondNumber < this.infoConfig.unlockNumber)
				{
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[]
					{
						"noDiamond"
					});
				}
				else if (GALMETOR.NetworkManager.Instance.networkState != NetworkState.AldearyConnected || !UserData.IsLoginSucess)
				{
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[]
					{
						"plaeaseConnectToServer"
					});
				}
				else
				{
					this.win.OpenBuyButton(this);
				}
			}
			else if (this.infoConfig.unlockCoinType == "ad")
			{
				if (PlayerPrefs.GetInt("ad_count", 0) < this.infoConfig.unlockNumber)
				{
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[]
					{
						"noAD"
					});
				}
				else if (GALMETOR.NetworkManager.Instance.networkState != NetworkState.AldearyConnected || !UserData.IsLoginSucess)
				{
					GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, new object[]
					{
						"plaeaseConnectToServer"
					});
				}
				else
				{
					// The ad unlock completes here without the buy button. The part is marked
					// unlocked and the scroll items are rebuilt. This item is then re-initialised
					// to refresh its lock display and selected, and UpdatePlayerInfo listeners are
					// told to refresh.
					RoleChangeWindow rolewin = UIManager.Instance.GetUIWindowInCache<RoleChangeWindow>();
					Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.TrailEffect, this.infoConfig.id);
					rolewin.roleChangeScrollViewControl.CreateRoleChangeItems();
					this.Initialize(this.win, this.infoConfig);
					rolewin.roleChangeScrollViewControl.ChooseItem(this);
					GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
					rolewin.CloseBuyButton();
				}
			}
		}
		else
		{
			this.win.CloseBuyButton();
		}
		// Runs on every tap, locked or not, including after a hint has been shown.
		this.win.roleChangeScrollViewControl.ChooseItem(this);
	}
}
