/*
 * Every tween is a FrameworkRunner task keyed on the animated GameObject, so StopAnim cancels all
 * of that object's tweens at once. Each step passes raw progress t through InteType.Evaluate
 * before interpolating. When a tween ends, its callback receives the caller's extra parameters, or
 * an array holding only the animated object when none were given.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Real-time tweens of a GameObject's UI alpha, scale, position and rotation, keyed by the object; the callback gets the extra parameters, or the object.</summary>
public static class AnimSystem
{
	public static void UguiAlpha(GameObject animObject, float from, float to, float time, InteType interp, bool isChild, AnimCallBack callBack = null)
	{
		// With isChild, graphics on inactive children are included (the true argument). Without
		// it, only graphics on the object itself fade.
		Graphic[] graphics = isChild ? animObject.GetComponentsInChildren<Graphic>(true) : animObject.GetComponents<Graphic>();
		Play(animObject, time, t => SetAlpha(graphics, Mathf.Lerp(from, to, interp.Evaluate(t))), callBack, null);
	}

	public static void Scale(GameObject animObject, Vector3 to, float time, InteType interp)
	{
		// The start scale is read when Scale is called, not when the first frame runs.
		Vector3 from = animObject.transform.localScale;
		Play(animObject, time, t => animObject.transform.localScale = Vector3.Lerp(from, to, interp.Evaluate(t)), null, null);
	}

	public static void Move(GameObject animObject, Vector3 from, Vector3 to, float time, InteType interp, bool isLocal, AnimCallBack callBack, params object[] parameter)
	{
		Play(animObject, time, t => SetPosition(animObject, Vector3.Lerp(from, to, interp.Evaluate(t)), isLocal), callBack, parameter);
	}

	/// <summary>Cubic curve whose control points are raised by bezierControl (y offsets) above the line.</summary>
	public static void BezierMove(GameObject animObject, Vector3 from, Vector3 to, float time, InteType interp, bool isLocal, PathType pathType, float[] bezierControl, AnimCallBack callBack, params object[] parameter)
	{
		// A single height lifts both control points; a null or empty array gives zero heights, so
		// the path is a straight line.
		float h1 = bezierControl != null && bezierControl.Length > 0 ? bezierControl[0] : 0f;
		float h2 = bezierControl != null && bezierControl.Length > 1 ? bezierControl[1] : h1;
		// The control points sit one third and two thirds along the line, raised on y. For
		// example, from (0,0,0) to (300,0,0) with {90} gives c1 (100,90,0) and c2 (200,90,0).
		Vector3 c1 = Vector3.Lerp(from, to, 1f / 3f) + new Vector3(0, h1, 0);
		Vector3 c2 = Vector3.Lerp(from, to, 2f / 3f) + new Vector3(0, h2, 0);
		Play(animObject, time, t =>
		{
			float e = interp.Evaluate(t), u = 1f - e;
			// This is the cubic Bernstein form: it gives from at e = 0 and to at e = 1. With equal
			// heights h, the midpoint is raised by 0.75·h, for example 67.5 for h = 90.
			SetPosition(animObject, from * (u * u * u) + c1 * (3f * u * u * e) + c2 * (3f * u * e * e) + to * (e * e * e), isLocal);
		}, callBack, parameter);
	}

	public static void Rotate(GameObject animObject, Vector3 from, Vector3 to, float time, InteType interp, RepeatType repeatType, bool isLocal, AnimCallBack callBack)
	{
		Play(animObject, time, t =>
		{
			// Euler angles are lerped per component, so going from 350 to 10 degrees turns 340
			// degrees backwards rather than 20 forwards.
			Vector3 e = Vector3.Lerp(from, to, interp.Evaluate(t));
			if (isLocal) animObject.transform.localEulerAngles = e;
			else animObject.transform.eulerAngles = e;
		}, callBack, null);
	}

	public static void StopAnim(GameObject animObject) => FrameworkRunner.Kill(animObject);

	public static void SetAlpha(Graphic[] graphics, float a)
	{
		foreach (Graphic g in graphics)
			if (g != null) g.color = new Color(g.color.r, g.color.g, g.color.b, a);
	}

	private static void SetPosition(GameObject animObject, Vector3 p, bool isLocal)
	{
		if (isLocal) animObject.transform.localPosition = p;
		else animObject.transform.position = p;
	}

	private static void Play(GameObject animObject, float time, System.Action<float> step, AnimCallBack callBack, object[] parameter)
	{
		// An empty parameter array counts as none, so the callback then gets the animated object.
		object[] args = parameter != null && parameter.Length > 0 ? parameter : new object[] { animObject };
		FrameworkRunner.Add(time, step, () => callBack?.Invoke(args), animObject);
	}
}
