/*
 * Starts the game from the first scene. Awake creates one GameObject for each manager and for the
 * main camera. Start then runs a coroutine that connects to the server, waits for ResourceCheck to
 * report done, removes the update UI and opens the lobby.
 */
using System.Collections;
using UnityEngine;

/// <summary>The start (the first scene's behaviour): creates the scene's objects, connects, checks the resources, opens the lobby.</summary>
public class LogoShow : MonoBehaviour
{
    public static bool isChinaVersionAudit = false;

    private void Awake()
    {
        Create<GameLogicManager>("GameLogicManager");
        Create<UIManager>("UIManager");
        Create<AudioManager>("AudioManager");
        Create<CameraFade>("CameraFade");
        GameObject cam = Create<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<cameraServer>();
        Create<MapManager>("MapManager");
        Create<InputServer>("InputServer");
        Create<StaminaChangeController>("StaminaChangeController");
        Create<IxroLorSDKInterface>("IxroLorSDKInterface");
    }

    private void Start()
    {
        StartCoroutine(StartGame());
    }

    private static GameObject Create<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.AddComponent<T>();
        return go;
    }

    private IEnumerator StartGame()
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("UI/updateServiceUI"));
        updateServiceUI ui = go.GetComponent<updateServiceUI>();
        ui.showLoading();
        // Connect returns only after the attempt ends (up to 3 seconds), so ResourceCheck sees the
        // final network state.
        GALMETOR.NetworkManager.Instance.Connect();
        bool done = false;
        ResourceCheck.Run(ui, () => done = true);
        // Yields one frame at a time until ResourceCheck's callback sets done, which may already
        // happen inside Run when offline or up to date.
        while (!done)
            yield return null;
        Destroy(go);
        GameLogicManager.instance.UIWindowToInit();
        ControlModelChooseWindow.CheckIsOpenControlModelChooseWindow();
        LoginController.LobbyShown();
    }
}
