using UnityEngine;

/// <summary>
/// Extension methods on GameObject.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// The first descendant (active or not, depth first) named name, or null.
	/// </summary>
	public static GameObject FindChildByName(this GameObject gameObject, string name)
	{
		foreach (Transform child in gameObject.transform)
		{
			Transform found = TransformUtil.FindTransformRecursive(child, name);
			if (found != null)
			{
				return found.gameObject;
			}
		}
		return null;
	}
}
