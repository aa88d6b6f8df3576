/// <summary>
/// Calls back once after a delay, in scaled game time; with isIgnoreTimeScale or isRealTime the delay is
/// counted in real time, so it also ends while the game is paused.
/// </summary>
public static class SetTimeout
{
    public static FrameworkRunner.Task add(float delay, CallBack callBack, bool isIgnoreTimeScale = false, bool isRealTime = false)
    {
        return FrameworkRunner.Add(delay, null, () => { if (callBack != null) callBack(); }, null, isIgnoreTimeScale || isRealTime);
    }
}
