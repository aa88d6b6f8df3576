using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Hidden MonoBehaviour that runs the framework's timed tasks (timeouts, tweens) each frame.</summary>
public class FrameworkRunner : MonoBehaviour
{
	/// <summary>One timed task: waits delay, then calls onStep with 0..1 for duration seconds, then onDone.</summary>
	public class Task
	{
		public object key;
		public float delay, duration, elapsed;
		public bool ignoreTimeScale, killed;
		public Action<float> onStep;
		public Action onDone;

		public void Kill() => killed = true;
	}

	private static FrameworkRunner instance;
	private readonly List<Task> tasks = new List<Task>();

	/// <summary>Starts a task; a UnityEngine.Object key ends it when the object is destroyed.</summary>
	public static Task Add(float duration, Action<float> onStep, Action onDone, object key = null, bool ignoreTimeScale = true, float delay = 0f)
	{
		if (instance == null) instance = new GameObject("FrameworkRunner").AddComponent<FrameworkRunner>();
		Task t = new Task { key = key, duration = duration, delay = delay, onStep = onStep, onDone = onDone, ignoreTimeScale = ignoreTimeScale };
		instance.tasks.Add(t);
		return t;
	}

	public static void Kill(object key)
	{
		if (instance == null || key == null) return;
		foreach (Task t in instance.tasks)
			if (Equals(t.key, key)) t.killed = true;
	}

	void Update()
	{
		foreach (Task t in tasks.ToArray())
		{
			if (t.killed) continue;
			if (t.key is UnityEngine.Object owner && owner == null) { t.killed = true; continue; }
			float dt = t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			if (t.delay > 0f) { t.delay -= dt; if (t.delay > 0f) continue; dt = -t.delay; t.delay = 0f; }
			t.elapsed += dt;
			try
			{
				t.onStep?.Invoke(t.duration <= 0f ? 1f : Mathf.Clamp(t.elapsed / t.duration, 0f, 1f));
				if (t.elapsed >= t.duration - 1e-5f)
				{
					t.killed = true;
					t.onDone?.Invoke();
				}
			}
			catch (Exception e)
			{
				t.killed = true;
				Debug.LogError(e.ToString());
			}
		}
		tasks.RemoveAll(t => t.killed);
	}
}
