/*
 * Initialize stores the backdrop, the panel, the close button and the animation endpoints. OpenAni
 * and CloseAni both run one 0.3 s runner task keyed on this instance. The task drives a factor k
 * from 0 to 1 when opening, or from 1 to 0 when closing. Each step sets the backdrop's black alpha
 * to toColor·k and lerps the panel's local position and size by k. The close button is hidden
 * while either animation runs and is shown again only after opening.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Dialog open/close: the backdrop fades to toColor, the panel slides bgFrom→bgTo and grows sizeFrom→sizeTo, then the close button shows.</summary>
public class AniUIOpen01
{
	private GameObject black, lightBG, closeButton;
	private float toColor;
	private Vector3 bgFrom, bgTo;
	private Vector2 sizeFrom, sizeTo;

	public void Initialize(GameObject black, float toColor, GameObject lightBG, Vector3 bgFrom, Vector3 bgTo, Vector2 sizeFrom, Vector2 sizeTo, GameObject mask, GameObject closeButton)
	{
		this.black = black;
		this.toColor = toColor;
		this.lightBG = lightBG;
		this.bgFrom = bgFrom;
		this.bgTo = bgTo;
		this.sizeFrom = sizeFrom;
		this.sizeTo = sizeTo;
		this.closeButton = closeButton;
	}

	public void OpenAni(AnimCallBack callBack) => Play(0f, 1f, () =>
	{
		if (closeButton != null) closeButton.SetActive(true);
		callBack?.Invoke();
	});

	public void CloseAni(AnimCallBack callBack) => Play(1f, 0f, () => callBack?.Invoke());

	private void Play(float from, float to, System.Action done)
	{
		if (closeButton != null) closeButton.SetActive(false);
		Image blackImage = black != null ? black.GetComponent<Image>() : null;
		RectTransform bg = lightBG != null ? lightBG.GetComponent<RectTransform>() : null;
		// Tasks keyed on this instance are killed first, so a close started during an open
		// replaces the open instead of both writing the same fields.
		FrameworkRunner.Kill(this);
		FrameworkRunner.Add(0.3f, t =>
		{
			// For example, closing at t = 0.25 gives k = 0.75, so the backdrop alpha is
			// 0.75·toColor.
			float k = Mathf.Lerp(from, to, t);
			if (blackImage != null) blackImage.color = new Color(0f, 0f, 0f, toColor * k);
			if (bg != null)
			{
				bg.localPosition = Vector3.Lerp(bgFrom, bgTo, k);
				bg.sizeDelta = Vector2.Lerp(sizeFrom, sizeTo, k);
			}
		}, done, this);
	}
}
