using UnityEngine;

/// <summary>Counts an int from one value to another over a duration (after a delay), reporting each frame's value.</summary>
public static class DoTweenExteensionValueTo
{
	public static void Int(int from, int to, float duration, float delay, CallBack<int> onUpdate, CallBack<int> onComplete)
	{
		FrameworkRunner.Add(duration, t => onUpdate?.Invoke(Mathf.RoundToInt(Mathf.Lerp(from, to, t))), () => onComplete?.Invoke(to), null, true, delay);
	}
}
