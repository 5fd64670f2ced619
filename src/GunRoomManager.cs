using UnityEngine;

/// <summary>
/// The weapon room scene: knows which shop menu is shown in it.
/// </summary>
public class GunRoomManager : SingletonMonoBehaviour<GunRoomManager>
{
	public ShopMenu.ShopUIController.eShopMenu CurrentMenu;

	public void EnterMenu(ShopMenu.ShopUIController.eShopMenu menu)
	{
		CurrentMenu = menu;
	}
}
