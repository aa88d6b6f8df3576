/*
 * Each frame places the main camera at the player's position plus the static skewing, 10 units
 * back on z, and moves its orthographic size toward targetSize.
 */
using UnityEngine;

/// <summary>The main camera's behaviour: follows the player (ahead by the skewing) and eases to the run or mad-run size.</summary>
public class cameraServer : MonoBehaviour
{
    public const float sizeSpeed = 600f;
    public static cameraServer instance;
    public static Vector3 skewing;
    [System.NonSerialized]
    public float targetSize = GameConfig.normalRunCameraSize;
    Camera cam;

    private void Awake()
    {
        instance = this;
        cam = GetComponent<Camera>();
        cam.orthographicSize = targetSize;
    }

    public static void InitCameraSkewing() { skewing = GameConfig.playerCameraSkewing; }

    public void ToLowGameCameraSize() { targetSize = GameConfig.normalRunCameraSize; }

    public void ToHighGameCameraSize() { targetSize = GameConfig.madRunCameraSize; }

    private void LateUpdate()
    {
        // Unscaled time keeps the zoom moving while Time.timeScale is 0; at 600 a second the size
        // changes by up to 10 per frame at 60 fps.
        cam.orthographicSize = Mathf.MoveTowards(cam.orthographicSize, targetSize, sizeSpeed * Time.unscaledDeltaTime);
        Player p = GameLogicManager.instance.player;
        if (p != null) transform.position = p.transform.position + skewing + new Vector3(0, 0, -10);
    }
}
