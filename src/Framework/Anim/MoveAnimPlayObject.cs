using UnityEngine;

/// <summary>Moves its transform's local position from from to to over duration seconds, then calls back.</summary>
public class MoveAnimPlayObject : MonoBehaviour
{
	public Vector3 from = new Vector3(0f, -100f, 0f);
	public Vector3 to = Vector3.zero;
	public float duration = 0.5f;
	private FrameworkRunner.Task task;

	public void Play(CallBack onComplete)
	{
		task = AnimPlayObjectController.Play(this, task, duration, t => transform.localPosition = Vector3.Lerp(from, to, t), onComplete);
	}

	public void Kill() => task?.Kill();
}
