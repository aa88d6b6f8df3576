/*
 * Serializable record describing one store entry: its id, item count, icon path, cost and currency
 * type, and display name.
 */
using System;

[Serializable]
public class DiamondStoreConfig : ConfigDataBase {
    public string id;                          //*,              品质ID
    public int goodsNumber;                    //*,              商品个数
    public string iconPath;                    //*,              图标路径
    public float costNum;                      //*,              消耗值
    public string currency;                    //*,              消耗货币类型
    public string goodsName;                   //*,              品质名称
}
