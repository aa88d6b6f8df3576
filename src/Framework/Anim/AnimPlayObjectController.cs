using System.Collections.Generic;

/// <summary>
/// Keeps the running tweens of the anim-play components (colour, move) so a new game can kill them all.
/// </summary>
public static class AnimPlayObjectController
{
    private static readonly List<FrameworkRunner.Task> running = new List<FrameworkRunner.Task>();

    public static FrameworkRunner.Task Add(FrameworkRunner.Task task)
    {
        running.RemoveAll(t => t.killed);
        running.Add(task);
        return task;
    }

    public static void KillAll()
    {
        foreach (FrameworkRunner.Task t in running) t.Kill();
        running.Clear();
    }
}
