/*
 * Shows a popup announcing a newly unlocked head icon, trail effect or role skin. Initialize looks
 * up the matching config by id and sets the localised explanation and icon path. For trails, it
 * also instantiates an effect prefab under effect_obj, and the icon then loads asynchronously. The
 * unlock effect and move animation start at the end of Initialize and are stopped in OnHideWindow,
 * which also destroys the trail instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockItemTipWindow : UIWindowBase
{
	public UnityEngine.UI.Text ShowExplain_Text;

	public UnityEngine.UI.Image icon_Image;

	private GameObject fx;

	public GameObject head_obj;

	public GameObject trail_obj;

	public GameObject effect_obj;

	public MoveAnimPlayObject moveAnim;

	private GameObject trailEffect_obj;

	protected override void OnAwake()
	{
		base.OnAwake();
		// The fx child is located once and kept hidden until Initialize runs.
		this.fx = GetInstanceObject.GetInstance(this.windowRoot, "fx_Unlock01");
		this.fx.SetActive(false);
	}

	public void Initialize(UnlockCondition unlockCondition)
	{
		// The head layout is the default, and only the trail branch switches to the trail layout.
		// A part type matching no branch keeps an empty icon path and leaves the explanation text
		// unchanged.
		this.head_obj.SetActive(true);
		this.trail_obj.SetActive(false);
		string iconPath = string.Empty;
		if (unlockCondition.playerPartType == PlayerPartType.HeadIcon)
		{
			List<PlayerHeadIconConfig> headIconConfigs = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
			PlayerHeadIconConfig headIconConfig = GALMETOR.Utils.GetItemFromFieldValue<PlayerHeadIconConfig>(headIconConfigs, "id", unlockCondition.id.ToString());
			iconPath = headIconConfig.iconPath;
			this.ShowExplain_Text.text = UILangLocalManager.GetText("unlockNewHeadIcon");
		}
		else if (unlockCondition.playerPartType == PlayerPartType.TrailEffect)
		{
			List<PlayerTrailInfoConfig> trailConfigs = ConfigDataManager.GetConfig<PlayerTrailInfoConfig>();
			PlayerTrailInfoConfig trailConfig = GALMETOR.Utils.GetItemFromFieldValue<PlayerTrailInfoConfig>(trailConfigs, "id", unlockCondition.id.ToString());
			iconPath = trailConfig.iconPath;
			this.ShowExplain_Text.text = UILangLocalManager.GetText("unlockNewTrailIcon");
			this.head_obj.SetActive(false);
			this.trail_obj.SetActive(true);
			// Ids up to 9 are zero-padded to two digits: id 7 gives "fxtuowei07_advance", and id
			// 12 gives "fxtuowei12_advance".
			string path = "fxtuowei" + ((trailConfig.id <= 9) ? ("0" + trailConfig.id) : (trailConfig.id + string.Empty)) + "_advance";
			this.trailEffect_obj = GetInstanceObject.GetInstance(path);
			this.trailEffect_obj.transform.SetParent(this.effect_obj.transform);
			this.trailEffect_obj.SetActive(true);
			// The position is zeroed after parenting so the effect sits at effect_obj's origin.
			this.trailEffect_obj.transform.localPosition = Vector3.zero;
		}
		else if (unlockCondition.playerPartType == PlayerPartType.RoleSkin)
		{
			List<PlayerSkinInfoConfig> skinConfigs = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
			PlayerSkinInfoConfig skinConfig = GALMETOR.Utils.GetItemFromFieldValue<PlayerSkinInfoConfig>(skinConfigs, "id", unlockCondition.id.ToString());
			iconPath = skinConfig.iconPath;
			this.ShowExplain_Text.text = UILangLocalManager.GetText("unlockNewSkinIcon");
		}
		ResourcesManager.Instance.LoadResourcesDataAsync(iconPath, delegate(ResourceAssetData data)
		{
			if (data.MemoryData != null)
			{
				Texture2D texture2D = (Texture2D)data.MemoryData;
				this.icon_Image.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
			}
		});
		this.fx.SetActive(true);
		this.moveAnim.Play(null);
	}

	protected override void OnHideWindow()
	{
		this.fx.SetActive(false);
		this.moveAnim.Kill();
		// The trail instance created in Initialize is destroyed when the window hides.
		UnityEngine.Object.Destroy(this.trailEffect_obj);
		base.OnHideWindow();
	}

	public void Button_close()
	{
		UIManager.Instance.HideWindow(this, null, false);
	}

	public override void Button_Exit()
	{
		this.Button_close();
	}
}
