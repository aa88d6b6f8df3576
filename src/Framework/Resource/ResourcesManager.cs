using UnityEngine;

/// <summary>Loads icon textures from Resources and hands them to the caller at once.</summary>
public class ResourcesManager : Singleton<ResourcesManager>
{
	public void LoadResourcesDataAsync(string path, CallBack<ResourceAssetData> callBack)
	{
		callBack?.Invoke(new ResourceAssetData { MemoryData = string.IsNullOrEmpty(path) ? null : Resources.Load<Texture2D>(path) });
	}
}
