/*
 * Initialize stores its arguments in static fields, so it must run before BeginDiamonAni, and the
 * latest call wins for every instance. BeginDiamonAni spawns up to five diamond objects under
 * parent. Each one moves from a point below offset up to offset and is destroyed when it arrives.
 * After the same time, a runner task keyed on this component logs the count, fires
 * UpdatePlayerInfo, hides the stored window if asked to, and then removes the component.
 */
using UnityEngine;

/// <summary>Reward diamonds fly to their parent; then the player info refreshes and, with isHideWindow, the window closes.</summary>
public class AniDiamondMove : MonoBehaviour
{
	private static UIWindowBase window;
	private static int diamondNum;
	private static Vector3 offset;
	private static float time;
	private static GameObject parent;
	private static bool isHideWindow;

	public static void Initialize(UIWindowBase window, int diamondNum, Vector3 offset, float time, GameObject parent, bool isHideWindow)
	{
		AniDiamondMove.window = window;
		AniDiamondMove.diamondNum = diamondNum;
		AniDiamondMove.offset = offset;
		AniDiamondMove.time = time;
		AniDiamondMove.parent = parent;
		AniDiamondMove.isHideWindow = isHideWindow;
	}

	public void BeginDiamonAni()
	{
		// The window and the hide flag are captured now, so an Initialize call made during the
		// flight does not change what this run hides.
		UIWindowBase win = window;
		bool hide = isHideWindow;
		for (int i = 0; i < Mathf.Clamp(diamondNum, 0, 5) && parent != null; i++)
		{
			GameObject diamond = GetInstanceObject.GetInstance(parent, "fx_diamond");
			// Diamond i starts 200 + 40·i units below offset; for example, the third (i = 2)
			// starts 280 below. All of them take the same time, so they spread in a column and
			// land together. The diamond is passed as the callback parameter, so the callback
			// destroys that object.
			AnimSystem.Move(diamond, offset + new Vector3(0f, -200f - 40f * i, 0f), offset, time, InteType.InQuad, true, o => Destroy((GameObject)o[0]), diamond);
		}
		FrameworkRunner.Add(time, null, () =>
		{
			Debug.Log("AniDiamondMove: " + diamondNum + " diamonds");
			GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
			if (hide && win != null) UIManager.Instance.HideWindow(win);
			Destroy(this);
		}, this);
	}
}
