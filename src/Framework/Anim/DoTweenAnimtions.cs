using UnityEngine;

/// <summary>Named UI tweens on a target: "Open" grows it in, "Close" shrinks it away, any other name pops it.</summary>
public class DoTweenAnimtions : MonoBehaviour
{
	public float duration = 0.3f;

	public void PlayAnim(string animName, Transform target, CallBack onComplete = null)
	{
		FrameworkRunner.Kill(target);
		Vector3 from = Vector3.one * 1.5f, to = Vector3.one;
		if (animName == "Open") { target.gameObject.SetActive(true); from = new Vector3(0f, 1f, 1f); }
		else if (animName == "Close") { from = target.localScale; to = new Vector3(0f, 1f, 1f); }
		FrameworkRunner.Add(duration, t => target.localScale = Vector3.Lerp(from, to, t), () => onComplete?.Invoke(), target);
	}
}
