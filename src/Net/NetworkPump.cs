using UnityEngine;

/// <summary>
/// Sits on the scene's "NetworkManager" object: each frame it hands what the network threads got over to the main
/// thread (server answers through GameLogicManager.receviceTheadEvent, HTTP answers to their callbacks).
/// </summary>
public class NetworkPump : MonoBehaviour
{
    private static GameObject holder;

    /// <summary>Makes the pump's object when the scene has none.</summary>
    public static void Ensure()
    {
        if (holder == null)
        {
            holder = new GameObject("NetworkManager");
            holder.AddComponent<NetworkPump>();
        }
    }

    void Update()
    {
        GALMETOR.NetworkManager.Instance.Pump();
        HTTPService.Instance.Pump();
        LoginController.Tick();
    }
}
