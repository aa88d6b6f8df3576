using UnityEngine;

/// <summary>
/// Turns the touch buttons of TouchControllUIWindow into the player's moves, and records each move for the replay.
/// Only a live run takes input, until the mission is finished: replays feed the player from the recording
/// (GameLogicManager.playerRecord).
/// </summary>
public class InputServer : MonoBehaviour
{
    public static InputServer instance;

    private void Awake() { instance = this; }

    public void leftButtonDown() { Do(OperaType.shrink); }
    public void leftButtonUp() { Do(OperaType.stay); }
    public void leftButtonDown2() { Do(OperaType.Extend); }
    public void leftButtonUp2() { Do(OperaType.stay); }
    public void rightButtonEventDown() { Do(OperaType.Shoot); }
    public void rightButtonEventDown_left() { Do(OperaType.Shoot_left); }
    public void rightButtonEventUp() { Do(OperaType.Break); }

    void Do(OperaType type)
    {
        GameLogicManager glm = GameLogicManager.instance;
        if (!glm.isStart || glm.isFinishMission || glm.currentGameModel == GameModel.playRecord_endless || glm.currentGameModel == GameModel.playRecord_mission)
            return;
        Player p = glm.Player;
        if (p.isDie) return;
        PlayerbackService.getInstance().addOperationRecord(type);
        switch (type)
        {
            case OperaType.Shoot: p.Shoot(); break;
            case OperaType.Shoot_left: p.Shoot_left(); break;
            case OperaType.Break: p.Break(); break;
            case OperaType.shrink: p.shrink(); break;
            case OperaType.Extend: p.Extend(); break;
            default: p.unExtend(); break;
        }
    }
}
