/*
 * Each call creates a new GameObject named "Timer" carrying a TimerRunStript, initialised with the
 * time, the callback and a repeat flag. The timer is returned so the caller keeps a handle. The
 * once timer passes false, and the no-limit timer passes true.
 */
using UnityEngine;

/// <summary>Creates TimerRunStript countdowns on their own GameObjects.</summary>
public static class TimerCallBackUtility
{
	public static TimerRunStript SetCallOnceTimer(float delay, CallBack callBack) => Create(delay, callBack, false);

	public static TimerRunStript SetTimerNoLimitRepeat(float interval, CallBack callBack) => Create(interval, callBack, true);

	private static TimerRunStript Create(float time, CallBack callBack, bool isRepeat)
	{
		TimerRunStript timer = new GameObject("Timer").AddComponent<TimerRunStript>();
		timer.Init(time, callBack, isRepeat);
		return timer;
	}
}
