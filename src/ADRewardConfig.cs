/*
 * Serializable config row for one ad slot: its key, cooldown per play, reward amount, extra
 * parameters, ad type and per-platform unit ids.
 */
using System;

[Serializable]
public class ADRewardConfig:ConfigDataBase {
	public string key;                         //,              广告位id（进行广告逻辑时使用）
	public int coolingTimePlayOnce;            //,              广告冷却时间
	public int rewardSpriteStone;              //,              精灵石奖励
	public string otherParams;                 //,              其他行为扩展参数
    public string AdType;
    public string AdUnitID_Android;
    public string AdUnitID_ios;
    public string description;
}
