using UnityEngine;

/// <summary>The render texture of the camera that the lobby windows show behind their mask (kept until Remove).</summary>
public static class UIMaskRenderTexture
{
    private static RenderTexture texture;

    public static Texture Init(Camera camera) => texture ?? (texture = new RenderTexture(Screen.width, Screen.height, 24) { name = "UIMaskRenderTexture" });

    public static void Remove() => texture = null;
}
