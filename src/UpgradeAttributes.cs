using UnityEngine;
using Weapon;

/// <summary>
/// The upgrade screen's row of the shown weapon's figures (children damage, accuracy, fullzoom,
/// magsize and thermal, each with a Label). The marker of the part being looked at
/// (AmmoUpgradeRef, BarrelUpgradeRef, ...) points at the figure that part raises; it shows only
/// while the part can still be upgraded.
/// </summary>
public class UpgradeAttributes : MonoBehaviour
{
	private static readonly string[] s_refs = { "Ammo", "Barrel", "Muzzle", "Stock", "Sight", "Magazine", "Thermal" };

	public void UpdateAttributes(RangedWeaponConfig.eUpgradeType type, RangedWeaponConfigTable table, RangedWeaponConfig config, int equipped, int owned)
	{
		SetValue("damage", config.Damage.ToString("0.0"));
		SetValue("accuracy", ((1f - config.Sway) * 100f).ToString("0.0") + "%");
		SetValue("fullzoom", "× " + config.SightMaxPower.ToString());
		SetValue("magsize", config.MagazineCapacity.ToString());
		SetValue("thermal", table.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Infrared) != null ? config.BatteryLife.ToString() + " sec" : "N/A");

		RangedWeaponUpgradeSet set = table.GetUpgradeSet(type);
		bool canUpgrade = set != null && owned < set.MaxUpgradeStagePossible;
		string selected = type == RangedWeaponConfig.eUpgradeType.Infrared ? "Thermal" : type.ToString();
		foreach (string part in s_refs)
		{
			gameObject.FindChildByName(part + "UpgradeRef").SetActive(canUpgrade && part == selected);
		}
	}

	private void SetValue(string column, string text)
	{
		gameObject.FindChildByName(column).FindChildByName("Label").GetComponent<UILabel>().text = text;
	}
}
