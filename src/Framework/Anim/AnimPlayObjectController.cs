using System.Collections.Generic;

/// <summary>Runs the tweens of the move anim-play components and keeps them so a new game can kill them all (UI colour fades run on their own).</summary>
public static class AnimPlayObjectController
{
	private static readonly List<FrameworkRunner.Task> running = new List<FrameworkRunner.Task>();

	/// <summary>Kills the owner's previous tween (task) and starts a new one over duration seconds.</summary>
	public static FrameworkRunner.Task Play(UnityEngine.Object owner, FrameworkRunner.Task task, float duration, System.Action<float> step, CallBack onComplete)
	{
		task?.Kill();
		running.RemoveAll(t => t.killed);
		task = FrameworkRunner.Add(duration, step, () => onComplete?.Invoke(), owner);
		running.Add(task);
		return task;
	}

	public static void KillAll()
	{
		foreach (FrameworkRunner.Task t in running) t.Kill();
		running.Clear();
	}
}
