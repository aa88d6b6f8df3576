/*
 * Builds a list of stamina packs from config rows, lets the player select one, and buys it for
 * diamonds through a network call. OnAwake loads the config list once. Initialize reuses pooled
 * item views and creates only those past the end of the pool, handing each item its row and a
 * reference back to this window so it can call ChooseItem. currentChooseItem controls whether the
 * confirm button is visible, and hiding or closing the window clears it. Button_OK checks the
 * diamond balance and the network before sending, and changes local stamina and diamonds only in
 * the success callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GALMETOR;

public class StaminaStoreWindow : UIWindowBase
{
	public GameObject itemPrefab;
	public GameObject parent_OBJ;
	public GameObject button_ok_obj;

	public List<StaminaStoreConfig> confList;
	public ScrollRect scrollrect;

	AniUIOpen01 aniUI;

	public GameObject go_black;
	public GameObject go_lightBG;
	public GameObject go_Mask;
	public GameObject go_closeButton;
	StaminaStoreItem currentChooseItem;

	/// <summary>
	/// Grows to match confList on the first Initialize and is reused afterwards, so reopening the
	/// window creates no new item objects.
	/// </summary>
	List<StaminaStoreItem> itemList = new List<StaminaStoreItem>();

	float n_toColor = 1f;
	Vector3 v3_bgFrom = new Vector3(1300, 59, 0);
	Vector3 v3_bgTo = new Vector3(0, 59, 0);
	Vector3 v2_sizeFrom = new Vector2(202, -635);
	Vector3 v2_sizeTo = new Vector2(202, -317);

	public GameObject AdButton;
	
	protected override void OnAwake ()
	{
		confList = ConfigDataManager.GetConfig<StaminaStoreConfig>();
	}
	public override void Initialize ()
	{
		Debug.Log ("tili ............");
		DataLogManager.GetInstence ().Event ("打开体力界面", null);
		// Scrolling is turned on only when there are more than four packs; with four or fewer the
		// list stays fixed.
		if (confList.Count > 4) 
		{
			scrollrect.enabled = true;
		} 
		else 
		{
			scrollrect.enabled = false;
		}
		for(int i = 0; i < confList.Count; i++)
		{
			StaminaStoreItem item;
			// An index past the end of the pool means a new view must be created; for example, i =
			// 3 with 3 pooled items instantiates one, while i = 2 reuses itemList[2].
			if(i > itemList.Count - 1)
			{
				GameObject go = Instantiate(itemPrefab);
				go.SetActive(true);
				go.transform.SetParent(parent_OBJ.transform);
				item = go.GetComponent<StaminaStoreItem>();
				itemList.Add(item);
			}
			else
			{
				item = itemList[i];
			}
			item.Initialize(confList[i], this);
		}
		// Nothing is selected when the window opens, so the confirm button starts hidden.
		button_ok_obj.SetActive(false);

		aniUI = new AniUIOpen01();
		aniUI.Initialize (go_black, n_toColor, go_lightBG, v3_bgFrom, v3_bgTo,v2_sizeFrom,v2_sizeTo,go_Mask,go_closeButton);
		aniUI.OpenAni (delegate(object[] o) {});

		AdManager.GetInstence().TryPlayAD("main_tlgg_",delegate (bool a) {
		},true);
	}

	protected override void OnHideWindow ()
	{
		if(currentChooseItem)
		{
			currentChooseItem.Choose(false);
			currentChooseItem = null;
			button_ok_obj.SetActive(false);
		}
	}

	/// <summary>
	/// Passing null clears the selection and hides the confirm button; passing an item first
	/// deselects the previous one, so only one item shows as chosen.
	/// </summary>
	public void ChooseItem(StaminaStoreItem item)
	{
		if(currentChooseItem)
		{
			currentChooseItem.Choose(false);
		}
		currentChooseItem = item;

		if(currentChooseItem != null)
		{
			currentChooseItem.Choose(true);
			button_ok_obj.SetActive(true);
		}
		else
		{
			button_ok_obj.SetActive(false);
		}
	}

	public void Button_Back()
	{
		ChooseItem (null);
		if (aniUI == null) {
			UIManager.Instance.HideWindow (this);
		} else {
			aniUI.CloseAni (delegate(object[] o) {
				UIManager.Instance.HideWindow (this, null, true);
			});
		}
		AdManager.GetInstence().HideBanner();
	}

	public override void Button_Exit ()
	{
		Button_Back ();
	}
	public void ShopStaminaAD()
	{

	}
	public void Button_OK()
	{
		if(currentChooseItem)
		{
			currentChooseItem.Choose(false);
		}
		button_ok_obj.SetActive(false);

		// The selected item's config is read after its view was deselected; the field itself is
		// still set at this point.
		StaminaStoreConfig conf = currentChooseItem.conf;
		// Example: costNum 50 with 30 diamonds shows the no-diamond hint and returns before any
		// network call.
		if(conf.costNum > UserData.DiamondNumber)
		{
			GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
			return;
		}

		//检查是否联网
		if(!GameLogicManager.NetWorkStateCheck())
		{
			return;
		}
		StaminaChangeNet net = NetworkManager.Instance.GetMessageController<StaminaChangeNet>();
		net.BuyStamina(conf.goodsNumber, conf.costNum, delegate(bool result){
			Debug.Log("BuyStamina : " + result);
			if(result)
			{
				// Local totals change only after the server reports success; for example,
				// goodsNumber 10 with stamina 5 sets stamina to 15, and the cost is subtracted
				// from diamonds.
				MonoSingleton<StaminaChangeController>.Instance.SetStaminaNum(conf.goodsNumber + UserData.Stamina);
				UserData.DiamondNumber = UserData.DiamondNumber - conf.costNum;
				DataLogManager.GetInstence().Event("体力消耗统计",conf.costNum.ToString());
				DataLogManager.GetInstence().Event("精灵石总消耗统计",conf.costNum.ToString());
				GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
				GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "BuyStaminaSuccess", conf.goodsNumber);
				DataLogManager.GetInstence().Event("购买体力",conf.goodsNumber.ToString());
			}
			else
			{
				GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "BuyStaminaFail");
			}
		});
	}
}
