using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hidden MonoBehaviour that runs the framework's timed tasks (timeouts, tweens) each frame.
/// </summary>
public class FrameworkRunner : MonoBehaviour
{
    /// <summary>One timed task: waits delay, then calls onStep with 0..1 for duration seconds, then onDone.</summary>
    public class Task
    {
        public object key;
        public float delay;
        public float duration;
        public float elapsed;
        public bool ignoreTimeScale;
        public bool repeat;
        public bool killed;
        public Action<float> onStep;
        public Action onDone;

        public void Kill() { killed = true; }
    }

    private static FrameworkRunner instance;
    private readonly List<Task> tasks = new List<Task>();

    private static FrameworkRunner Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("FrameworkRunner");
                instance = go.AddComponent<FrameworkRunner>();
            }
            return instance;
        }
    }

    public static Task Add(float duration, Action<float> onStep, Action onDone, object key = null, bool ignoreTimeScale = true, float delay = 0f)
    {
        Task t = new Task { key = key, duration = duration, delay = delay, onStep = onStep, onDone = onDone, ignoreTimeScale = ignoreTimeScale };
        Instance.tasks.Add(t);
        return t;
    }

    /// <summary>Kills every task started with that key.</summary>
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
            UnityEngine.Object owner = t.key as UnityEngine.Object;
            if (t.key is UnityEngine.Object && owner == null) { t.killed = true; continue; }
            float dt = t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (t.delay > 0f) { t.delay -= dt; if (t.delay > 0f) continue; dt = -t.delay; t.delay = 0f; }
            t.elapsed += dt;
            bool end = t.elapsed >= t.duration - 1e-5f;
            try
            {
                if (t.onStep != null) t.onStep(t.duration <= 0f ? 1f : Mathf.Clamp(t.elapsed / t.duration, 0f, 1f));
                if (end)
                {
                    if (t.repeat) t.elapsed = 0f; else t.killed = true;
                    if (t.onDone != null) t.onDone();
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
