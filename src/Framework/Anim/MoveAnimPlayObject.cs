using UnityEngine;

/// <summary>
/// Moves its transform's local position from from to to over duration seconds, then calls back.
/// </summary>
public class MoveAnimPlayObject : MonoBehaviour
{
    public Vector3 from = new Vector3(0f, -100f, 0f);
    public Vector3 to = Vector3.zero;
    public float duration = 0.5f;
    private FrameworkRunner.Task task;

    public void Play(CallBack onComplete)
    {
        Kill();
        task = AnimPlayObjectController.Add(FrameworkRunner.Add(duration, t => transform.localPosition = Vector3.Lerp(from, to, t),
            () => { if (onComplete != null) onComplete(); }, this, true));
    }

    /// <summary>Stops the move without calling back.</summary>
    public void Kill()
    {
        if (task != null) task.Kill();
        task = null;
    }
}
