using UnityEngine;

/// <summary>
/// Helpers for transform hierarchies.
/// </summary>
public static class TransformUtil
{
	/// <summary>
	/// The first transform named name in root's tree (root itself, then depth first), or null.
	/// </summary>
	public static Transform FindTransformRecursive(Transform root, string name)
	{
		if (root.name == name)
		{
			return root;
		}
		foreach (Transform child in root)
		{
			Transform found = FindTransformRecursive(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Puts child under parent. With keepLocalTransform its local position, rotation and scale stay
	/// as they were (it moves with the parent); otherwise it keeps its place in the world.
	/// </summary>
	public static void MakeChild(Transform parent, GameObject child, bool keepLocalTransform)
	{
		child.transform.SetParent(parent, !keepLocalTransform);
	}
}
