using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Open/close animation of the dialog windows: the black backdrop fades to toColor, the light panel slides
/// from bgFrom to bgTo and grows from sizeFrom to sizeTo, then the close button shows (close: the reverse).
/// </summary>
public class AniUIOpen01
{
    public const float Duration = 0.3f;

    private GameObject black, lightBG, mask, closeButton;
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
        this.mask = mask;
        this.closeButton = closeButton;
    }

    public void OpenAni(AnimCallBack callBack)
    {
        if (closeButton != null) closeButton.SetActive(false);
        Play(0f, 1f, () =>
        {
            if (closeButton != null) closeButton.SetActive(true);
            if (callBack != null) callBack();
        });
    }

    public void CloseAni(AnimCallBack callBack)
    {
        if (closeButton != null) closeButton.SetActive(false);
        Play(1f, 0f, () => { if (callBack != null) callBack(); });
    }

    private void Play(float from, float to, System.Action done)
    {
        Image blackImage = black != null ? black.GetComponent<Image>() : null;
        RectTransform bg = lightBG != null ? lightBG.GetComponent<RectTransform>() : null;
        FrameworkRunner.Kill(this);
        FrameworkRunner.Add(Duration, t =>
        {
            float k = Mathf.Lerp(from, to, t);
            if (blackImage != null) blackImage.color = new Color(0f, 0f, 0f, toColor * k);
            if (bg != null)
            {
                bg.localPosition = Vector3.Lerp(bgFrom, bgTo, k);
                bg.sizeDelta = Vector2.Lerp(sizeFrom, sizeTo, k);
            }
        }, done, this, true);
    }
}
