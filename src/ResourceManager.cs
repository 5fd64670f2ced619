using UnityEngine;

/// <summary>
/// Loads the game's assets by resource path.
/// </summary>
public class ResourceManager
{
	public Object LoadAsset(string path)
	{
		return Resources.Load(path);
	}

	public Object LoadAsset(string path, System.Type type)
	{
		return Resources.Load(path, type);
	}
}
