using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the alpha of the UI graphics on its GameObject and below from fromAlpha to toAlpha, then calls back.
/// </summary>
public class ColorAnimPlayObject : MonoBehaviour
{
    public float fromAlpha = 0f;
    public float toAlpha = 1f;
    public float duration = 0.3f;
    private FrameworkRunner.Task task;

    public void Play(CallBack onComplete)
    {
        Kill();
        Graphic[] graphics = GetComponentsInChildren<Graphic>(true);
        task = AnimPlayObjectController.Add(FrameworkRunner.Add(duration, t =>
        {
            float a = Mathf.Lerp(fromAlpha, toAlpha, t);
            foreach (Graphic g in graphics)
                if (g != null) g.color = new Color(g.color.r, g.color.g, g.color.b, a);
        }, () => { if (onComplete != null) onComplete(); }, this, true));
    }

    /// <summary>Stops the fade without calling back.</summary>
    public void Kill()
    {
        if (task != null) task.Kill();
        task = null;
    }
}
