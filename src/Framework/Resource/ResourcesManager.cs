using UnityEngine;

/// <summary>
/// Loads icon textures from Resources and hands them to the caller (at once: the stand-in has them locally).
/// </summary>
public class ResourcesManager : Singleton<ResourcesManager>
{
    public void LoadResourcesDataAsync(string path, CallBack<ResourceAssetData> callBack)
    {
        ResourceAssetData data = new ResourceAssetData { path = path, MemoryData = string.IsNullOrEmpty(path) ? null : Resources.Load<Texture2D>(path) };
        if (callBack != null) callBack(data);
    }
}
