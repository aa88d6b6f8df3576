using UnityEngine;

/// <summary>
/// Instantiates prefabs from Resources by name, alone or as a child of a parent (effects on UI elements).
/// </summary>
public static class GetInstanceObject
{
    public static GameObject GetPrefab(string name)
    {
        return Resources.Load<GameObject>(name);
    }

    public static GameObject GetInstance(string name)
    {
        GameObject go = Object.Instantiate(GetPrefab(name));
        go.name = name;
        return go;
    }

    /// <summary>A new copy of the prefab under parent, keeping the prefab's local position and scale.</summary>
    public static GameObject GetInstance(GameObject parent, string name)
    {
        GameObject go = Object.Instantiate(GetPrefab(name), parent.transform, false);
        go.name = name;
        return go;
    }
}
