/*
 * The public alpha field is the fade state: 0 is clear and 1 is covered. FadeIn and FadeOut start
 * from the current alpha, so reversing a fade midway continues without a jump. FadeInToOut chains
 * four steps: a fade to 1, onFadeIn, a wait, and a fade back to 0.
 */
using UnityEngine;

/// <summary>Full-screen fade in real time (also while paused): alpha 0 = clear, 1 = covered.</summary>
public class CameraFade : MonoSingleton<CameraFade>
{
	public bool isFading;
	public float alpha;

	public void FadeIn(float time, CallBack callBack) => Fade(alpha, 1f, time, callBack);

	public void FadeOut(float time) => Fade(alpha, 0f, time, null);

	public void FadeInToOut(float inTime, float waitTime, float outTime, CallBack onFadeIn, CallBack onFadeOut = null)
	{
		Fade(alpha, 1f, inTime, () =>
		{
			// isFading is set back to true because the finished inner fade cleared it. It then
			// stays true through the wait between the two fades.
			isFading = true;
			onFadeIn?.Invoke();
			FrameworkRunner.Add(waitTime, null, () => Fade(1f, 0f, outTime, onFadeOut), this);
		});
	}

	private void Fade(float from, float to, float time, CallBack callBack)
	{
		// Killing by this instance also cancels the pending wait that FadeInToOut queued, since
		// that wait is keyed on this too.
		FrameworkRunner.Kill(this);
		isFading = true;
		alpha = from;
		FrameworkRunner.Add(time, t => alpha = Mathf.Lerp(from, to, t), () =>
		{
			alpha = to;
			isFading = false;
			callBack?.Invoke();
		}, this);
	}
}
