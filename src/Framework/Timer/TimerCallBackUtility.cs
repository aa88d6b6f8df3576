using UnityEngine;

/// <summary>
/// Creates TimerRunStript countdowns on their own GameObjects.
/// </summary>
public static class TimerCallBackUtility
{
    public static TimerRunStript SetCallOnceTimer(float delay, CallBack callBack)
    {
        return Create(delay, callBack, false);
    }

    public static TimerRunStript SetTimerNoLimitRepeat(float interval, CallBack callBack)
    {
        return Create(interval, callBack, true);
    }

    private static TimerRunStript Create(float time, CallBack callBack, bool isRepeat)
    {
        TimerRunStript timer = new GameObject("Timer").AddComponent<TimerRunStript>();
        timer.Init(time, callBack, isRepeat);
        return timer;
    }
}
