using UnityEngine;

/// <summary>
/// Hands out live copies of resources by path.
/// </summary>
public class ResourcePool : SingletonMonoBehaviour<ResourcePool>
{
	/// <summary>
	/// A new active copy of the prefab at path, or null when there is none.
	/// </summary>
	public GameObject Activate(string path)
	{
		Object prefab = Resources.Load(path, typeof(GameObject));
		if (prefab == null)
		{
			Debug.LogError("No resource " + path);
			return null;
		}
		GameObject go = (GameObject)Instantiate(prefab);
		go.SetActive(true);
		return go;
	}
}
