/*
 * Builds weapon stat configs from the per-weapon table fetched by name from ConfigDataManager, by
 * combining the base data with one stage config per upgrade type. GetWeaponCurrentConfig uses the
 * stages stored in the player's inventory and feeds the values that Attributes and
 * UpgradeButtonPane display, while GetWeaponMaxConfig uses each type's maximum stage.
 */
using UnityEngine;
using Weapon;

public class GetWeaponData : MonoBehaviour
{
    public static RangedWeaponConfig GetWeaponCurrentConfig(string weapon_name)
    {
        Inventory inventory = PlayerData.Instance.WeaponInventory;
        RangedWeaponConfigTable weapon_table = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(weapon_name);
        RangedWeaponConfig combind_config = weapon_table.CalcCombinedBaseData();
        // A weapon not in the inventory gets only its base data.
        if (inventory.HasItem(weapon_name))
        {
            // Types 1 through 9 are tried; a type with no upgrade set or no config at the stored
            // stage is skipped.
            for (int i = 0; i < 9; i++)
            {
                RangedWeaponConfig.eUpgradeType upgrade_type = (RangedWeaponConfig.eUpgradeType)(i + 1);
                int upgrade_item = inventory.GetUpgradeForItem(weapon_name, upgrade_type);
                RangedWeaponUpgradeSet upgrade_set = weapon_table.GetUpgradeSet(upgrade_type);
                if (upgrade_set != null)
                {
                    RangedWeaponConfig upgrade_config = upgrade_set.GetUpgrade(upgrade_item);
                    if (upgrade_config != null)
                    {
                        combind_config.Combine(upgrade_config);
                    }
                }
            }
        }
        return combind_config;
    }

    public static RangedWeaponConfig GetWeaponMaxConfig(string weapon_name)
    {
        Inventory inventory = PlayerData.Instance.WeaponInventory;
        RangedWeaponConfigTable weapon_table = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(weapon_name);
        RangedWeaponConfig combind_config = weapon_table.CalcCombinedBaseData();
        for (int i = 0; i < 9; i++)
        {
            RangedWeaponConfig.eUpgradeType upgrade_type = (RangedWeaponConfig.eUpgradeType)(i + 1);
            RangedWeaponUpgradeSet upgrade_set = weapon_table.GetUpgradeSet(upgrade_type);
            if (upgrade_set != null)
            {
                // Ignores the inventory and applies each type's MaxUpgradeStagePossible stage.
                RangedWeaponConfig upgrade_config = upgrade_set.GetUpgrade(upgrade_set.MaxUpgradeStagePossible);
                if (upgrade_config != null)
                {
                    combind_config.Combine(upgrade_config);
                }
            }
        }
        return combind_config;
    }

    public static bool GetWeaponCostIsHard(string weapon_name)
    {
        RangedWeaponConfigTable weapon_table = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(weapon_name);
        RangedWeaponConfig combind_config = weapon_table.CalcCombinedBaseData();
        // True only when the base data's HardCurrencyCost is positive; zero or a negative value
        // returns false.
        if (combind_config.HardCurrencyCost > 0)
        {
            return true;
        }
        return false;

    }

}
