using UnityEngine;

/// <summary>MonoBehaviour singleton: the instance in the scene, or a new GameObject named after T carrying it.</summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<T>();
			if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}

	protected virtual void Awake()
	{
		if (instance == null) instance = this as T;
	}
}
