using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts skinned body parts onto a unit's skeleton.
/// </summary>
public static class BonesReplacer
{
	/// <summary>
	/// Every object under root (root too) by name.
	/// </summary>
	public static Dictionary<string, Transform> GetBonesMap(GameObject root)
	{
		Dictionary<string, Transform> map = new Dictionary<string, Transform>();
		AddBones(root.transform, map);
		return map;
	}

	static void AddBones(Transform bone, Dictionary<string, Transform> map)
	{
		map[bone.name] = bone;
		foreach (Transform child in bone)
		{
			AddBones(child, map);
		}
	}

	/// <summary>
	/// Moves each skinned mesh of part onto root, under the bone named as its parent in part (or
	/// under root), keeping its local place.
	/// </summary>
	public static void ReplaceBones(GameObject part, GameObject root, Dictionary<string, Transform> bonesMap)
	{
		foreach (SkinnedMeshRenderer skin in part.GetComponentsInChildren<SkinnedMeshRenderer>(true))
		{
			Transform bone;
			Transform parent = skin.transform.parent;
			if (parent == null || !bonesMap.TryGetValue(parent.name, out bone))
			{
				bone = root.transform;
			}
			skin.transform.SetParent(bone, false);
		}
	}
}
