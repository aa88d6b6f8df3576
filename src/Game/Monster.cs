using UnityEngine;

/// <summary>
/// The monster that chases the player in the endless mode: it waits GameConfig.monsterCountDownTime behind the
/// player, then runs after it (never more than GameConfig.MaxMonsterDistance behind), rages in mad run, and catches
/// a player that is not invincible when its front reaches it.
/// </summary>
public class Monster : MonoBehaviour
{
    public const float speed = 450f, madRunSpeed = 300f, readyTime = 1f;
    /// <summary>Mad-run energy past which the monster gets ready for the mad run.</summary>
    public const float beforeMadRunEnergy = GameConfig.MadRunEnergyMax * 0.85f;
    /// <summary>Half the monster's length: its front is at x + machineSize.</summary>
    public float machineSize = 150f;
    [HideInInspector]
    public MonsterState monsterCurrentState;
    float stateTime;

    public void Initialize()
    {
        changState(MonsterState.countDown);
    }

    /// <summary>Back behind the player with a new countdown; a mission run (false) has no monster.</summary>
    public void reset(bool isEndless = true)
    {
        gameObject.SetActive(isEndless);
        Player p = GameLogicManager.instance.Player;
        transform.position = p.transform.position - new Vector3(GameConfig.MaxMonsterDistance + machineSize, 0, 0);
        changState(MonsterState.countDown);
        stateTime = GameConfig.monsterCountDownTime;
    }

    public bool isJudgeDie()
    {
        Player p = GameLogicManager.instance.player;
        if (!gameObject.activeInHierarchy || p.isDie) return false;
        if (monsterCurrentState == MonsterState.countDown || monsterCurrentState == MonsterState.ready) return false;
        return transform.position.x + machineSize >= p.transform.position.x && !p.m_propService.IsActive(PropType.Invincible);
    }

    public void changState(MonsterState state)
    {
        MonsterState old = monsterCurrentState;
        monsterCurrentState = state;
        if (state == MonsterState.ready) stateTime = readyTime;
        if ((state == MonsterState.MadRun) != (old == MonsterState.MadRun))
        {
            FallBack(GameConfig.MaxMonsterDistance / 2);
            GlobalEvent.DispatchEvent(state == MonsterState.MadRun ? EventEnum.MonstorMadRunStart : EventEnum.MonstorMadRunEnd);
        }
    }

    /// <summary>Puts the monster's front at least dis behind the player.</summary>
    void FallBack(float dis)
    {
        Player p = GameLogicManager.instance.Player;
        Vector3 pos = transform.position;
        pos.x = Mathf.Min(pos.x, p.transform.position.x - dis - machineSize);
        transform.position = pos;
    }

    private void Update()
    {
        GameLogicManager glm = GameLogicManager.instance;
        Player p = glm.player;
        if (p == null || !glm.isStart) return;
        float dt = Time.deltaTime;
        Vector3 pos = transform.position;
        switch (monsterCurrentState)
        {
            case MonsterState.countDown:
            case MonsterState.ready:
                stateTime -= dt;
                if (stateTime <= 0) changState(monsterCurrentState == MonsterState.countDown ? MonsterState.ready : MonsterState.Normal);
                break;
            case MonsterState.Normal:
            case MonsterState.BeforeMadRun:
                pos.x += speed * dt;
                changState(GameRuntimeData.MadRunEnergy > beforeMadRunEnergy ? MonsterState.BeforeMadRun : MonsterState.Normal);
                break;
            case MonsterState.MadRun:
                pos.x += madRunSpeed * dt;
                break;
        }
        float px = p.transform.position.x;
        pos.x = Mathf.Max(pos.x, px - GameConfig.MaxMonsterDistance - machineSize);
        if (p.m_propService.IsActive(PropType.Invincible)) pos.x = Mathf.Min(pos.x, px - machineSize);
        pos.y = p.transform.position.y;
        transform.position = pos;
        TouchControllUIWindow win = UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
        if (win != null)
            win.mapTips.monstorDistance.text = (int)((px - pos.x - machineSize) / 10) + "m";
    }
}
