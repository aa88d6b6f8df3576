using System.Collections;
using UnityEngine;

/// <summary>
/// The start (the first scene's behaviour): creates the scene's objects, checks the resources, connects the
/// network and opens the lobby.
/// </summary>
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
        GameObject view = Resources.Load<GameObject>("UI/updateServiceUI");
        GameObject go = view != null ? (GameObject)Instantiate(view) : new GameObject("updateServiceUI");
        updateServiceUI ui = go.GetComponent<updateServiceUI>();
        if (ui == null) ui = go.AddComponent<updateServiceUI>();
        ui.showLoading();
        GALMETOR.NetworkManager.Instance.Connect();
        yield return CheckResources(ui);
        Destroy(go);
        GameLogicManager.instance.UIWindowToInit();
        ControlModelChooseWindow.CheckIsOpenControlModelChooseWindow();
        LoginController.LobbyShown();
    }

    /// <summary>The resource version check against the CDN (ResourceCheck), shown on updateServiceUI.</summary>
    private IEnumerator CheckResources(updateServiceUI ui)
    {
        bool done = false;
        ResourceCheck.Run(ui, () => done = true);
        while (!done)
            yield return null;
    }
}
