/*
 * Grants a starter bundle as soon as the menu starts: 10 ToolBullet, 50 energy and 5000 hard
 * currency. Create spawns the menu under the UI root, and GetGift only closes it, because Start
 * has already given the rewards.
 */
using System;
using UnityEngine;

public class FirstGiftMenu : MonoBehaviour
{
	private void Start()
	{
		Main.Instance.PlayerData.AddToolCurrency(Enums.eTool.ToolBullet, 10);
		EnergyManage.AddEnergy(50);
		Main.Instance.PlayerData.AddCurrency(Enums.eCurrency.Hard, 5000L, PlayerData.eCurrencyFrom.Gifting, null);
	}

	private void Update()
	{
	}

	public void GetGift()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public static void Create()
	{
		GameObject original = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/FirstGiftMenu", typeof(GameObject));
		NGUITools.AddChild(Main.Instance.UIRoot.gameObject, original);
	}
}
