using UnityEngine;

/// <summary>
/// A weapon model on show in the gun room. The models here carry no info panels, so there is
/// nothing to set up or to show and hide.
/// </summary>
public class ShowedWeapon : MonoBehaviour
{
	public void InitWeaponShows(string weapon_name, Weapon.RangedWeaponConfigTable config_table)
	{
	}

	public void SetPanelsVisiable(bool visible)
	{
	}
}
