/// <summary>The result of ResourcesManager.LoadResourcesDataAsync: the loaded asset.</summary>
public class ResourceAssetData
{
	public UnityEngine.Object MemoryData;
}
