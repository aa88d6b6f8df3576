/// <summary>Calls back once after a delay in scaled time (in real time with isIgnoreTimeScale or isRealTime).</summary>
public static class SetTimeout
{
	public static FrameworkRunner.Task add(float delay, CallBack callBack, bool isIgnoreTimeScale = false, bool isRealTime = false)
		=> FrameworkRunner.Add(delay, null, () => callBack?.Invoke(), null, isIgnoreTimeScale || isRealTime);
}
