using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chooses the player's head icon: one item per PlayerHeadIconConfig row (locked ones as PlayerPartUnlockDataController
/// says); an unlocked choice is saved as PlayerPrefs "HeadIconUse", which the lobby's SetPlayerIcon reads.
/// </summary>
public class PlayerHeadIconWindow : UIWindowBase
{
    /// <summary>Item template (inactive): an Image, a Button and a Text child "state".</summary>
    public GameObject itemPrefab;
    public Transform itemParent;
    private readonly List<GameObject> items = new List<GameObject>();

    public override void Initialize()
    {
        List<PlayerHeadIconConfig> icons = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
        int use = PlayerPrefs.GetInt("HeadIconUse", icons[0].id);
        for (int i = 0; i < icons.Count; i++)
        {
            PlayerHeadIconConfig conf = icons[i];
            if (i >= items.Count)
            {
                GameObject go = Instantiate(itemPrefab, itemParent);
                go.name = "headIcon_" + conf.id;
                go.SetActive(true);
                go.GetComponent<Button>().onClick.AddListener(() => Button_Choose(conf.id));
                items.Add(go);
            }
            Image image = items[i].GetComponent<Image>();
            ResourcesManager.Instance.LoadResourcesDataAsync(conf.iconPath, (data) =>
            {
                Texture2D tex = data.MemoryData as Texture2D;
                if (tex != null) image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            });
            bool unlocked = PlayerPartUnlockDataController.Instance.IsUnlock(PlayerPartType.HeadIcon, conf.id);
            items[i].transform.Find("state").GetComponent<Text>().text = conf.id + (!unlocked ? " locked" : conf.id == use ? " in use" : "");
        }
    }

    /// <summary>Tap on a head icon: a locked one shows the "Lock" hint; an unlocked one is saved and shown in the lobby.</summary>
    public void Button_Choose(int id)
    {
        AudioManager.Instance.PlaySFX("button");
        if (!PlayerPartUnlockDataController.Instance.IsUnlock(PlayerPartType.HeadIcon, id))
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "Lock");
            return;
        }
        PlayerPrefs.SetInt("HeadIconUse", id);
        ShowPlayModelWindow lobby = UIManager.Instance.GetUIWindowInCache<ShowPlayModelWindow>();
        if (lobby != null) lobby.SetPlayerIcon();
        UIManager.Instance.HideWindow(this);
    }

    public override void Button_Exit()
    {
        AudioManager.Instance.PlaySFX("button");
        UIManager.Instance.HideWindow(this);
    }
}
