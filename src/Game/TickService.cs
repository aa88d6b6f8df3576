using UnityEngine;
using UnityEngine.UI;

/// <summary>A tick on the map's progress bar: placed at its bar position, coloured by being ahead of the monster.</summary>
public class TickService : MonoBehaviour
{
    [System.NonSerialized]
    public bool isAheadOfMonster;

    public void set(float pos, bool isAheadOfMonster)
    {
        this.isAheadOfMonster = isAheadOfMonster;
        RectTransform rt = transform as RectTransform;
        if (rt != null) rt.anchoredPosition = new Vector2(pos, 0);
        else transform.localPosition = new Vector3(pos, 0, 0);
        Image image = GetComponent<Image>();
        if (image != null) image.color = isAheadOfMonster ? Color.white : Color.red;
    }
}
