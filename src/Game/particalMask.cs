using UnityEngine;

/// <summary>Clips a particle effect to the rect of a scroll view's mask.</summary>
public class particalMask : MonoBehaviour
{
    public RectTransform parentMask;
}
