using UnityEngine;

/// <summary>On the scene's "NetworkManager" object: each frame hands what the network threads got to the main thread.</summary>
public class NetworkPump : MonoBehaviour
{
	private static GameObject holder;

	public static void Ensure()
	{
		if (holder != null) return;
		holder = new GameObject("NetworkManager");
		holder.AddComponent<NetworkPump>();
	}

	void Update()
	{
		GALMETOR.NetworkManager.Instance.Pump();
		HTTPService.Instance.Pump();
		LoginController.Tick();
	}
}
