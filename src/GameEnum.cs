/// <summary>
/// Nested enums for line state (shrink, extend, none) and game mode (main menu, single, multi),
/// plus static string ids for expression animations, each a short prefix ending in _01.
/// </summary>
public class GameEnum{
    //游戏线条状态
	public enum lineState{
		shrink,
		Extend,
		none
	}

    //游戏状态
    public enum gameState
    {
        mainMenu,
        singleGame,
        multiGame,
    }

    //表情类型
    public static string zhanLi = "zl_01";//战栗
    public static string zhongBai = "zb_01";//膜拜
    public static string fanGun = "fg_01";//翻滚
    public static string zhuanShen = "zs_01";//转身
    public static string xiaLuo = "xl_01";//小裸
    public static string qiShen = "qs_01";//起身
    public static string yunXuan = "yx_01";//晕
    public static string chongSheng = "cs_01";//重生
    public static string poLie = "pl_01";//破裂
}
