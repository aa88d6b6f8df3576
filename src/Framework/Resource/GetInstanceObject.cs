using UnityEngine;

/// <summary>Instantiates prefabs from Resources by name, alone or under a parent (keeping the prefab's local position and scale).</summary>
public static class GetInstanceObject
{
	public static GameObject GetPrefab(string name) => Resources.Load<GameObject>(name);

	public static GameObject GetInstance(string name) => Named(Object.Instantiate(GetPrefab(name)), name);

	public static GameObject GetInstance(GameObject parent, string name) => Named(Object.Instantiate(GetPrefab(name), parent.transform, false), name);

	private static GameObject Named(GameObject go, string name)
	{
		go.name = name;
		return go;
	}
}
