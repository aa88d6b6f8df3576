/*
 * Applies the Alpha value to the CanvasRenderer each time the object is enabled.
 */
using UnityEngine;

public class ChangeCanversRenderAlphy : MonoBehaviour
{

    public CanvasRenderer canvasRenderer;
    public float Alpha=0;
    private void OnEnable()
    {
        canvasRenderer.SetAlpha(Alpha);
    }
}
