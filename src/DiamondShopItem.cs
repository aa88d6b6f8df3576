/*
 * One entry in the diamond store list: it shows a config's icon, amount and price, and reports a
 * click to its DiamondStoreWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondShopItem : MonoBehaviour
{
    public Text T_goodsNum;
    public Image I_goodsIcon;
    public Text T_price;
    public GameObject go_bgChoose;
    public DiamondStoreConfig configList;
    public DiamondStoreWindow cs_DiamondStore;
    public bool hasInitializePriceInfo;


    public void Initialize(DiamondStoreConfig config)
    {
        configList = config;
        // The icon loads asynchronously, and a null result leaves the old sprite in place. The new
        // sprite covers the whole texture with a centred pivot.
        ResourcesManager.Instance.LoadResourcesDataAsync(configList.iconPath, (data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D t = data.MemoryData as Texture2D;
                I_goodsIcon.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
                I_goodsIcon.SetNativeSize();
            }
        });
        T_goodsNum.text = "+" + configList.goodsNumber;

        // The configured currency and cost are shown until IABPayManager returns the store's price
        // string, which replaces them.
        T_price.text = configList.currency + " " + configList.costNum;
        IABPayManager.GetGoodsInfo(configList.id, (goodid, price) =>
        {
            T_price.text = price;
        });
    }

    public void Button_choose()
    {
        AudioManager.Instance.PlaySFX("button");
        cs_DiamondStore.Item_Choose(this);
    }
}
