using UnityEngine;

/// <summary>
/// The UI shown instead of the menus outside the real game (see UmengGame.IsRealGame).
/// </summary>
public class FakeUI : MonoBehaviour
{
	public static void Creat()
	{
		GameObject prefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/FakeUI", typeof(GameObject));
		NGUITools.AddChild(SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, prefab);
	}
}
