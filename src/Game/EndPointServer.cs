using UnityEngine;

/// <summary>The end point of a mission map: the player reaching its x finishes the level and stops there.</summary>
public class EndPointServer : MonoBehaviour
{
    public static EndPointServer instance;

    private void Awake() { instance = this; }

    private void OnDestroy() { if (instance == this) instance = null; }

    private void Update()
    {
        GameLogicManager glm = GameLogicManager.instance;
        Player p = glm.player;
        if (p != null && glm.isStart && !glm.isFinishMission && !p.isDie && p.transform.position.x >= transform.position.x)
        {
            p.rigidBody2D.simulated = false; // landed: no fall (and death) after the finish
            glm.IntoEndPoint();
        }
    }
}
