using UnityEngine;

/// <summary>
/// A weapon model on show in the gun room, with its info panels, shown only while it is the
/// weapon on display.
/// </summary>
public class ShowedWeapon : MonoBehaviour
{
	public GameObject[] panels = new GameObject[0];

	private string m_weaponName;
	private Weapon.RangedWeaponConfigTable m_configTable;

	public void InitWeaponShows(string weapon_name, Weapon.RangedWeaponConfigTable config_table)
	{
		m_weaponName = weapon_name;
		m_configTable = config_table;
	}

	public void SetPanelsVisiable(bool visible)
	{
		foreach (GameObject panel in panels)
		{
			panel.SetActive(visible);
		}
	}
}
