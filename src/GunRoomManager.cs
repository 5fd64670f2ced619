using UnityEngine;

/// <summary>
/// The weapon room scene, told which shop menu is shown in it; nothing here depends on that.
/// </summary>
public class GunRoomManager : SingletonMonoBehaviour<GunRoomManager>
{
	public void EnterMenu(ShopMenu.ShopUIController.eShopMenu menu)
	{
	}
}
