/// <summary>The result of ResourcesManager.LoadResourcesDataAsync: the loaded asset.</summary>
public class ResourceAssetData
{
	public string path;
	public UnityEngine.Object MemoryData;
}
