/// <summary>Plain singleton: one lazily created instance per type.</summary>
public class Singleton<T> where T : class, new()
{
	private static T instance;

	public static T Instance => instance ?? (instance = new T());
}
