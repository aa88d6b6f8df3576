using UnityEngine;
using UnityEngine.UI;

/// <summary>A tick on the map's progress bar: placed at its bar position, coloured by being ahead of the monster.</summary>
public class TickService : MonoBehaviour
{
    public void set(float pos, bool isAheadOfMonster)
    {
        ((RectTransform)transform).anchoredPosition = new Vector2(pos, 0);
        GetComponent<Image>().color = isAheadOfMonster ? Color.white : Color.red;
    }
}
