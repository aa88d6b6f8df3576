/*
 * Shows the diamonds earned from two top-ranking awards. On close it starts an AniDiamondMove
 * animation toward DiamonParent for the combined amount.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 钻石奖励界面
/// </summary>
public class DiamondRewardsWindow : UIWindowBase
{

    public Text Text_content;
    public Text all_DiamondNumberText;//发给玩家的数量

    public GameObject DiamonParent;//向这个物体方向移动
    public int awardDiamond = 0 ;
    public Button B_close;
    public void Initialize( int levelDiamondNum, int endlessDiamondNum)
    {
        Text_content.text = UILangLocalManager.GetText("getlevelTopOneAward", levelDiamondNum);
        Text_content.text += "\n";
        Text_content.text += UILangLocalManager.GetText("getendlessTopOneAward", endlessDiamondNum);
        // For amounts of 20 and 30 the text shows both localized lines and "X50", and awardDiamond
        // becomes 50.
        all_DiamondNumberText.text = "X" + ( levelDiamondNum + endlessDiamondNum);
        awardDiamond = levelDiamondNum + endlessDiamondNum;
        B_close.enabled = true;
    }

    public void Button_close()
    {
        // Disabling the button stops a second click from starting another animation. The static
        // Initialize runs before the component is added and BeginDiamonAni is called.
        B_close.enabled = false;
        AniDiamondMove.Initialize(this, awardDiamond, Vector3.zero, 0.5f, DiamonParent, true);
        var aniDiamond =base.gameObject.AddComponent<AniDiamondMove>();
      
        aniDiamond.BeginDiamonAni();
     
    }
}
