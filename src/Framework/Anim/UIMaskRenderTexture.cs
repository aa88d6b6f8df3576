using UnityEngine;

/// <summary>The render texture of the camera that the lobby windows show behind their mask (kept until Remove).</summary>
public static class UIMaskRenderTexture
{
	private static RenderTexture texture;

	public static Texture Init(Camera camera)
	{
		if (texture == null) texture = new RenderTexture(Screen.width, Screen.height, 24) { name = "UIMaskRenderTexture" };
		return texture;
	}

	public static void Remove() => texture = null;
}
