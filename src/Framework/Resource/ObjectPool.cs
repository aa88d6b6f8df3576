/*
 * One shared pool is created on first access, with free lists keyed by object name. getInstance
 * takes the most recently returned copy and reactivates it, or instantiates the prefab when none
 * is left. destroy_usePool deactivates an object and files it under its name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>GameObjects pooled by name: getInstance reuses an inactive copy or instantiates the prefab; destroy_usePool gives one back.</summary>
public class ObjectPool
{
	private static ObjectPool pool;
	private readonly Dictionary<string, List<GameObject>> free = new Dictionary<string, List<GameObject>>();

	public static ObjectPool instance => pool ?? (pool = new ObjectPool());

	public GameObject getInstance(string name, GameObject prefab)
	{
		if (free.TryGetValue(name, out List<GameObject> list))
		{
			// Destroyed Unity objects compare equal to null, so copies destroyed while pooled are
			// dropped before reuse.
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
		// destroy_usePool files by go.name, so renaming the copy is what sends it back to this
		// name's list rather than one named after the clone.
		copy.name = name;
		return copy;
	}

	public void destroy_usePool(GameObject go)
	{
		if (go == null) return;
		go.SetActive(false);
		if (!free.TryGetValue(go.name, out List<GameObject> list)) free[go.name] = list = new List<GameObject>();
		// Returning the same object twice adds it only once.
		if (!list.Contains(go)) list.Add(go);
	}
}
