/*
 * Draws a horizontal progress bar that places the monster relative to the player. Setters store
 * the two world x positions, and each Update moves the monster marker and sizes the left and right
 * fill rects so they meet at it. A world position is mapped by taking its offset from the player,
 * dividing by ratio, shifting by the scaled visible range, and scaling so MaxRange spans half the
 * bar. creatTick places pooled tick marks with the same mapping. showMadRun switches three
 * animators between start and end triggers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapTipsService : MonoBehaviour
{
	public GameObject tickPerfab;
	//地图的刻度线间隔
	public float tickSpace = 100;
	
	//比例，正比例函数 y = slope * x；
	public float slope = 1;
	
	//比例，正比例函数 y = loaclPos * ratio;
	public float ratio = 10;
	
	public float currentPlayerPos = 0;
	public float currentMonsterPos = 0;
	public List<TickService> tickList = new List<TickService>();
	public Transform tickPrant;
	public RectTransform monster;
	public Animator monstorBodyAnim01;
	public Animator monstorBodyAnim02;
	public Animator monstorBodyAnim03;
	/// <summary>
	/// 能看见的x轴的长度
	/// </summary>
	public float tickRange = 3000;
	float totalWidth;
	float totalWidthCalc;

	public Text monstorDistance;
	[HideInInspector]
	public float tempDis;

	/// <summary>
	/// 能看见的x轴的长度 单位：真实单位
	/// </summary>
	public float MaxRange = 2000;
	[HideInInspector]
	public Monster monsterScript;
	[HideInInspector]
	public Transform player;
	public RectTransform left_rect;
	public RectTransform right_rect;
	/// <summary>
	/// 玩家爆炸的乘法倍率
	/// </summary>
	public float pow = 2;
	void Start()
	{

		totalWidth = GetComponent<RectTransform>().rect.width;
		// Uses currentPlayerPos at Start: with the default 0, tickRange 3000 and ratio 10 this
		// gives 300, the offset added to every local position later.
		totalWidthCalc = getLocalPosByRealyPos(tickRange);
	}

	public void setPlayerPos(float playerPos)
	{
		currentPlayerPos = playerPos;
	}

	public void setMonsterPos(float monsterPos)
	{
		currentMonsterPos = monsterPos;
	}

	public void showMadRun(bool isMadRun)
	{
		// Both triggers are reset first so one left pending by an earlier call cannot fire after
		// the new one.
		monstorBodyAnim01.ResetTrigger("baozouStart");
		monstorBodyAnim01.ResetTrigger("baozouEnd");
		monstorBodyAnim02.ResetTrigger("baozouStart");
		monstorBodyAnim02.ResetTrigger("baozouEnd");
		monstorBodyAnim03.ResetTrigger("baozouStart");
		monstorBodyAnim03.ResetTrigger("baozouEnd");
		if (isMadRun)
		{
			monstorBodyAnim01.SetTrigger("baozouStart");
			monstorBodyAnim02.SetTrigger("baozouStart");
			monstorBodyAnim03.SetTrigger("baozouStart");
		}else
		{
			monstorBodyAnim01.SetTrigger("baozouEnd");
			monstorBodyAnim02.SetTrigger("baozouEnd");
			monstorBodyAnim03.SetTrigger("baozouEnd");
		}
	}
    void Update()
    {
        if(player && monsterScript)
        {
			// Monster-to-player distance plus twice machineSize, updated only while both
			// references are assigned.
			tempDis = player.position.x - monsterScript.transform.position.x + monsterScript.machineSize*2;
        }

		// Runs every frame; monsterScript must already be assigned, since updateMonster reads its
		// machineSize.
		updateMonster();
    }
	
	/// <summary>
	/// 创建刻度线,记得是没有创建出来，而是可以复用的
	/// </summary>
	void creatTick()
	{
		// Integer division snaps the first tick to a multiple of tickSpace; e.g. player at 3250,
		// range 3000, spacing 100 gives 2 and a first tick at 200.
		int nowRange = ((int)currentPlayerPos - (int)tickRange) / (int)tickSpace;
		float pos = nowRange * tickSpace;
		int listPos = 0;
		while(pos < currentPlayerPos + tickRange)
		{
			// Ticks are reused by index; new ones come from the pool only when the list is too
			// short, and ticks beyond this pass keep their last placement.
			if (listPos >= tickList.Count)
			{
				GameObject tick = ObjectPool.instance.getInstance("tickPerfab", tickPerfab);
				tick.name = "tickPerfab";
				tick.transform.SetParent(tickPrant);
				tick.SetActive(true);
				tickList.Add(tick.GetComponent<TickService>());
			}

			// The flag passed is true for ticks lying ahead of the monster.
			tickList[listPos].set(loaclPosCovrtProgressBarPos(getLocalPosByRealyPos(pos)), (pos > currentMonsterPos));
			listPos++;
			pos += tickSpace;
		}
	}

	void updateMonster()
	{
		// Example with totalWidth 800 and the monster plus machineSize level with the player:
		// local 0, plus 300 gives 300, and 300/2000*800/2 = 60.
		float monsterPos = loaclPosCovrtProgressBarPos(getLocalPosByRealyPos(currentMonsterPos + monsterScript.machineSize));
		monster.anchoredPosition = new Vector3(monsterPos, 0, 0);
		left_rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,monsterPos);
		// The right rect takes the remaining width, so the two fills together span totalWidth.
		right_rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, totalWidth - monsterPos);
	}

	float getLocalPosByRealyPos(float realyPos)
	{
		//玩家的位置现对于玩家的差
		float distance = realyPos - currentPlayerPos;
		return distance / ratio;
	}

	float loaclPosCovrtProgressBarPos(float loaclPos)
	{
		//加上一个可见最远距离的偏差
		loaclPos += totalWidthCalc;
		// Converts local units to bar units, where MaxRange covers half the bar width.
		return loaclPos / MaxRange * totalWidth / 2;
	}
}
