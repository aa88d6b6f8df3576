using UnityEngine;
using UnityEngine.UI;

/// <summary>Fades the alpha of the UI graphics on its GameObject and below from fromAlpha to toAlpha, then calls back.</summary>
public class ColorAnimPlayObject : MonoBehaviour
{
	public float fromAlpha = 0f;
	public float toAlpha = 1f;
	public float duration = 0.3f;
	private FrameworkRunner.Task task;

	public void Play(CallBack onComplete)
	{
		Graphic[] graphics = GetComponentsInChildren<Graphic>(true);
		task?.Kill();
		// a UI fade: not one of the play-object tweens AnimPlayObjectController.KillAll stops at a run's start
		task = FrameworkRunner.Add(duration, t => AnimSystem.SetAlpha(graphics, Mathf.Lerp(fromAlpha, toAlpha, t)), () => onComplete?.Invoke(), this);
	}

	public void Kill() => task?.Kill();
}
