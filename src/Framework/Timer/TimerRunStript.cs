using UnityEngine;

/// <summary>
/// A countdown on its own GameObject: counts LeftCountTime down in scaled time while running and calls
/// back when it reaches zero; in repeat mode it starts again and never finishes.
/// </summary>
public class TimerRunStript : MonoBehaviour
{
    public float LeftCountTime;
    public float totalTime;
    public bool isFinish;
    public bool isRepeat;
    public bool isRunning;
    public CallBack callBack;

    public void Init(float time, CallBack callBack, bool isRepeat)
    {
        totalTime = time;
        LeftCountTime = time;
        this.callBack = callBack;
        this.isRepeat = isRepeat;
        isFinish = false;
        isRunning = true;
    }

    public void StartTimer()
    {
        if (!isFinish) isRunning = true;
    }

    public void PauseTimer()
    {
        isRunning = false;
    }

    /// <summary>Stops for good without calling back.</summary>
    public void StopTimer()
    {
        isRunning = false;
        isFinish = true;
    }

    public void DestroyTimer()
    {
        StopTimer();
        Destroy(gameObject);
    }

    void Update()
    {
        if (!isRunning || isFinish) return;
        LeftCountTime -= Time.deltaTime;
        if (LeftCountTime > 0f) return;
        if (isRepeat)
        {
            LeftCountTime += totalTime;
            if (LeftCountTime < 0f) LeftCountTime = totalTime;
        }
        else
        {
            LeftCountTime = 0f;
            isFinish = true;
            isRunning = false;
        }
        if (callBack != null) callBack();
    }
}
