using UnityEngine;

/// <summary>
/// The weapon room page (the object "WeaponPage", beside its WeaponMainController): a weapon
/// bought from it is taken into the room's view.
/// </summary>
public class WeaponPage : MonoBehaviour
{
	/// <summary>
	/// Shows the page afresh, so its panes and the held model are read again from the slots.
	/// </summary>
	public void BuyWeapon(string weaponName)
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
			gameObject.SetActive(true);
		}
	}
}
