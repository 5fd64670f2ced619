using UnityEngine;

/// <summary>
/// The box that tells the player there are not enough diamonds (hard currency).
/// </summary>
public class NotEnoughHC : MonoBehaviour
{
	/// <summary>Shows the box under the given UI root.</summary>
	public static void ShowBox(GameObject root)
	{
		GameObject prefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/NotEnoughHC", typeof(GameObject));
		NGUITools.AddChild(root, prefab);
	}

	public void Close()
	{
		Destroy(gameObject);
	}
}
