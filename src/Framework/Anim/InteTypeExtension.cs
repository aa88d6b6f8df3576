/*
 * Maps linear progress from 0 to 1 onto an eased progress value; any type not listed stays linear.
 */
using UnityEngine;

/// <summary>Evaluates an InteType curve.</summary>
public static class InteTypeExtension
{
	public static float Evaluate(this InteType type, float t)
	{
		switch (type)
		{
			// InBack first dips below zero and then ends at 1. For example, t = 0.5 gives
			// 0.25·(1.35079 − 1.70158) ≈ −0.088.
			case InteType.InBack: return t * t * (2.70158f * t - 1.70158f);
			case InteType.InQuad: return t * t;
			case InteType.InoutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
			default: return t;
		}
	}
}
