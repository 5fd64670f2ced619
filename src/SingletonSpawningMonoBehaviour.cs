using UnityEngine;

/// <summary>
/// A singleton component that creates its own GameObject, "Singleton T", on first use.
/// </summary>
public class SingletonSpawningMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
	public static new T Instance
	{
		get
		{
			T instance = SingletonMonoBehaviour<T>.Instance;
			if (instance == null)
			{
				instance = new GameObject("Singleton " + typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}
}
