using UnityEngine;

/// <summary>
/// Full-screen fade (real time, so it also runs while the game is paused): alpha 0 = clear, 1 = covered.
/// </summary>
public class CameraFade : MonoSingleton<CameraFade>
{
    public bool isFading;
    public float alpha;

    /// <summary>Covers the screen in time seconds, then calls back.</summary>
    public void FadeIn(float time, CallBack callBack)
    {
        Fade(alpha, 1f, time, callBack);
    }

    /// <summary>Clears the screen in time seconds.</summary>
    public void FadeOut(float time)
    {
        Fade(alpha, 0f, time, null);
    }

    /// <summary>Covers the screen, calls onFadeIn, waits, clears it and calls onFadeOut; fading all along.</summary>
    public void FadeInToOut(float inTime, float waitTime, float outTime, CallBack onFadeIn, CallBack onFadeOut = null)
    {
        Fade(alpha, 1f, inTime, () =>
        {
            isFading = true;
            try { if (onFadeIn != null) onFadeIn(); }
            catch (System.Exception e) { Debug.LogError(e.ToString()); }
            FrameworkRunner.Add(waitTime, null, () => Fade(1f, 0f, outTime, onFadeOut), this, true);
        });
        isFading = true;
    }

    private void Fade(float from, float to, float time, CallBack callBack)
    {
        FrameworkRunner.Kill(this);
        isFading = true;
        alpha = from;
        FrameworkRunner.Add(time, t => alpha = Mathf.Lerp(from, to, t), () =>
        {
            alpha = to;
            isFading = false;
            if (callBack != null) callBack();
        }, this, true);
    }
}
