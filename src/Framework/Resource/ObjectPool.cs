using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of GameObjects by name: getInstance reuses an inactive pooled copy or instantiates the prefab,
/// destroy_usePool deactivates a copy and gives it back.
/// </summary>
public class ObjectPool
{
    private static ObjectPool pool;
    private readonly Dictionary<string, List<GameObject>> free = new Dictionary<string, List<GameObject>>();

    public static ObjectPool instance
    {
        get { return pool ?? (pool = new ObjectPool()); }
    }

    public GameObject getInstance(string name, GameObject prefab)
    {
        List<GameObject> list;
        if (free.TryGetValue(name, out list))
        {
            list.RemoveAll(g => g == null);
            if (list.Count > 0)
            {
                GameObject go = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                go.SetActive(true);
                return go;
            }
        }
        GameObject copy = Object.Instantiate(prefab);
        copy.name = name;
        return copy;
    }

    public void destroy_usePool(GameObject go)
    {
        if (go == null) return;
        go.SetActive(false);
        List<GameObject> list;
        if (!free.TryGetValue(go.name, out list)) free[go.name] = list = new List<GameObject>();
        if (!list.Contains(go)) list.Add(go);
    }
}
