using UnityEngine;

/// <summary>
/// A component of which the scene holds one: Instance finds it, active or not, and keeps it.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				T[] found = Resources.FindObjectsOfTypeAll<T>();
				s_instance = found.Length > 0 ? found[0] : null;
			}
			return s_instance;
		}
	}

	public static bool Exists
	{
		get { return Instance != null; }
	}
}
