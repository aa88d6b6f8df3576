using UnityEngine;

/// <summary>A countdown on its own GameObject: LeftCountTime runs down in scaled time, then the callback; repeating ones start again.</summary>
public class TimerRunStript : MonoBehaviour
{
	public float LeftCountTime;
	public bool isFinish, isRunning;
	private float totalTime;
	private bool isRepeat;
	private CallBack callBack;

	public void Init(float time, CallBack callBack, bool isRepeat)
	{
		totalTime = LeftCountTime = time;
		this.callBack = callBack;
		this.isRepeat = isRepeat;
		isFinish = false;
		isRunning = true;
	}

	public void StartTimer()
	{
		if (!isFinish) isRunning = true;
	}

	public void PauseTimer() => isRunning = false;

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
		if (isRepeat) LeftCountTime = LeftCountTime + totalTime < 0f ? totalTime : LeftCountTime + totalTime;
		else
		{
			LeftCountTime = 0f;
			isFinish = true;
			isRunning = false;
		}
		callBack?.Invoke();
	}
}
