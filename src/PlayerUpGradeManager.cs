/*
 * Holds the per-level upgrade table for six abilities and answers static lookups against the
 * instance kept on Main. LoadData splits the imported rows into one list per ability and then
 * applies part levels to the weapons. The static getters clamp the level to 10 and read row
 * level-1 for cost, description, stat bonus or weapon part level. UpDataWeaponPart turns saved
 * ability levels into weapon upgrades, and GetHighestLevel reports the largest saved level. Every
 * lookup needs LoadData to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AlviNia;

using eCurrency = AlviNia.Enums.eCurrency;

public class PlayerUpGradeManager
{
    /// <summary>
    /// One list per ability, filled by LoadData in data-file order. Lookups index these lists by
    /// level minus 1, so each list needs one row per level from 1 to 10 in rising order.
    /// </summary>
    public List<PlayerUpGradeManager.PlayerUpGradeUnit> gradeUpEnergy;
    public List<PlayerUpGradeManager.PlayerUpGradeUnit> gradeUpDiamond;
    public List<PlayerUpGradeManager.PlayerUpGradeUnit> gradeUpSway;
    public List<PlayerUpGradeManager.PlayerUpGradeUnit> gradeUpSightPower;
    public List<PlayerUpGradeManager.PlayerUpGradeUnit> gradeUpMagazine;
    public List<PlayerUpGradeManager.PlayerUpGradeUnit> gradeUpDamage;

    /// <summary>
    /// The order matches the upgrade page slots 0 to 5; the data file numbers the same types 1 to
    /// 6.
    /// </summary>
    public enum Type
    {
        Energy,
        Diamond,
        Sway,
        SightPower,
        Magazine,
        Damage,
    }

    /// <summary>
    /// In-memory copy of one data row. It holds the cost (diamond), text (describe), stat bonus
    /// (add) and weapon part level (partlevel) for one level of one ability.
    /// </summary>
    public struct PlayerUpGradeUnit
    {
        public PlayerUpGradeManager.Type type;
        public int level;
        public int diamond;
        public string describe;
        public float add;
        public int partlevel;
    }

    public void LoadData()
    {
        PlayerData playerData = SingletonMonoBehaviour<Main>.Instance.PlayerData;
        MissionManager missionManager = SingletonMonoBehaviour<Main>.Instance.MissionManager;

        // The lists are rebuilt from scratch, so calling LoadData again replaces the earlier rows
        // instead of appending to them.
        List<object> objs = ConfigDataUtil.LoadAndImportData(SingletonSpawningMonoBehaviour<AssetManager>.Instance.ResourceManager, "Data/PlayerUpGradeData");
        gradeUpEnergy = new List<PlayerUpGradeManager.PlayerUpGradeUnit>();
        gradeUpDiamond = new List<PlayerUpGradeManager.PlayerUpGradeUnit>();
        gradeUpSway = new List<PlayerUpGradeManager.PlayerUpGradeUnit>();
        gradeUpSightPower = new List<PlayerUpGradeManager.PlayerUpGradeUnit>();
        gradeUpMagazine = new List<PlayerUpGradeManager.PlayerUpGradeUnit>();
        gradeUpDamage = new List<PlayerUpGradeManager.PlayerUpGradeUnit>();
        for (int i = 0; i < objs.Count; i++)
        {
            // The as cast yields null for any object that is not a PlayerUpGradeData, and the
            // field reads below would then throw.
            PlayerUpGradeData data = objs[i] as PlayerUpGradeData;
            PlayerUpGradeManager.PlayerUpGradeUnit unit = new PlayerUpGradeManager.PlayerUpGradeUnit();
            unit.level = data.level;
            unit.diamond = data.diamond;
            unit.describe = data.describe;
            unit.add = data.add;
            unit.partlevel = data.partlevel;
            // Maps the file's 1-based type onto the enum; rows with any other type value are
            // dropped.
            if (data.type == 1)
            {
                unit.type = PlayerUpGradeManager.Type.Energy;
                gradeUpEnergy.Add(unit);
            }
            else if (data.type == 2)
            {
                unit.type = PlayerUpGradeManager.Type.Diamond;
                gradeUpDiamond.Add(unit);
            }
            else if (data.type == 3)
            {
                unit.type = PlayerUpGradeManager.Type.Sway;
                gradeUpSway.Add(unit);
            }
            else if (data.type == 4)
            {
                unit.type = PlayerUpGradeManager.Type.SightPower;
                gradeUpSightPower.Add(unit);
            }
            else if (data.type == 5)
            {
                unit.type = PlayerUpGradeManager.Type.Magazine;
                gradeUpMagazine.Add(unit);
            }
            else if (data.type == 6)
            {
                unit.type = PlayerUpGradeManager.Type.Damage;
                gradeUpDamage.Add(unit);
            }
        }
        // Must come after the lists are built, because it reads part levels from them.
        UpDataWeaponPart();
    }

    /// <summary>
    /// Returns the cost of the given level. Levels above 10 clamp to 10, and a level of 0 or below
    /// indexes before the start of the list and throws.
    /// </summary>
    public static int GetDiamond(PlayerUpGradeManager.Type type, int level)
    {
        PlayerUpGradeManager manager = SingletonMonoBehaviour<Main>.Instance.PlayerUpGradeManager;
        if (level > 10)
        {
            level = 10;
        }
        if (type == PlayerUpGradeManager.Type.Energy)
        {
            return manager.gradeUpEnergy[level - 1].diamond;
        }
        if (type == PlayerUpGradeManager.Type.Diamond)
        {
            return manager.gradeUpDiamond[level - 1].diamond;
        }
        if (type == PlayerUpGradeManager.Type.Sway)
        {
            return manager.gradeUpSway[level - 1].diamond;
        }
        if (type == PlayerUpGradeManager.Type.SightPower)
        {
            return manager.gradeUpSightPower[level - 1].diamond;
        }
        if (type == PlayerUpGradeManager.Type.Magazine)
        {
            return manager.gradeUpMagazine[level - 1].diamond;
        }
        if (type == PlayerUpGradeManager.Type.Damage)
        {
            return manager.gradeUpDamage[level - 1].diamond;
        }
        // Only reached for a value outside the six enum members.
        return 0;
    }

    public static string GetDescribe(PlayerUpGradeManager.Type type, int level)
    {
        PlayerUpGradeManager manager = SingletonMonoBehaviour<Main>.Instance.PlayerUpGradeManager;
        if (level > 10)
        {
            level = 10;
        }
        if (type == PlayerUpGradeManager.Type.Energy)
        {
            return manager.gradeUpEnergy[level - 1].describe;
        }
        if (type == PlayerUpGradeManager.Type.Diamond)
        {
            return manager.gradeUpDiamond[level - 1].describe;
        }
        if (type == PlayerUpGradeManager.Type.Sway)
        {
            return manager.gradeUpSway[level - 1].describe;
        }
        if (type == PlayerUpGradeManager.Type.SightPower)
        {
            return manager.gradeUpSightPower[level - 1].describe;
        }
        if (type == PlayerUpGradeManager.Type.Magazine)
        {
            return manager.gradeUpMagazine[level - 1].describe;
        }
        if (type == PlayerUpGradeManager.Type.Damage)
        {
            return manager.gradeUpDamage[level - 1].describe;
        }
        return string.Empty;
    }

    /// <summary>
    /// Level 0 means an ability that has never been upgraded; it has no row and gives no bonus.
    /// </summary>
    public static float GetPartAdd(PlayerUpGradeManager.Type type, int level)
    {
        PlayerUpGradeManager manager = SingletonMonoBehaviour<Main>.Instance.PlayerUpGradeManager;
        if (level == 0)
        {
            return 0;
        }
        if (level > 10)
        {
            level = 10;
        }
        if (type == PlayerUpGradeManager.Type.Energy)
        {
            return manager.gradeUpEnergy[level - 1].add;
        }
        if (type == PlayerUpGradeManager.Type.Diamond)
        {
            return manager.gradeUpDiamond[level - 1].add;
        }
        if (type == PlayerUpGradeManager.Type.Sway)
        {
            return manager.gradeUpSway[level - 1].add;
        }
        if (type == PlayerUpGradeManager.Type.SightPower)
        {
            return manager.gradeUpSightPower[level - 1].add;
        }
        if (type == PlayerUpGradeManager.Type.Magazine)
        {
            return manager.gradeUpMagazine[level - 1].add;
        }
        if (type == PlayerUpGradeManager.Type.Damage)
        {
            return manager.gradeUpDamage[level - 1].add;
        }
        return 0;
    }

    /// <summary>
    /// Multiplier for the player's saved level, computed as 1 plus that level's add. For example,
    /// an add of 0.2 gives 1.2, and level 0 gives 1.0.
    /// </summary>
    public static float GetCurrentPartTimes(PlayerUpGradeManager.Type type)
    {
        PlayerUpGradeManager manager = SingletonMonoBehaviour<Main>.Instance.PlayerUpGradeManager;
        return 1.0f + GetPartAdd(type, PlayerData.Instance.GetPlayerPartLevel(type));
    }

    /// <summary>
    /// Unlike the other lookups, a level of 0 or below returns 1 instead of reading a row.
    /// </summary>
    public static int GetPartLevel(PlayerUpGradeManager.Type type, int level)
    {
        PlayerUpGradeManager manager = SingletonMonoBehaviour<Main>.Instance.PlayerUpGradeManager;
        if (level - 1 < 0)
        {
            return 1;
        }
        if (level > 10)
        {
            level = 10;
        }
        if (type == PlayerUpGradeManager.Type.Energy)
        {
            return manager.gradeUpEnergy[level - 1].partlevel;
        }
        if (type == PlayerUpGradeManager.Type.Diamond)
        {
            return manager.gradeUpDiamond[level - 1].partlevel;
        }
        if (type == PlayerUpGradeManager.Type.Sway)
        {
            return manager.gradeUpSway[level - 1].partlevel;
        }
        if (type == PlayerUpGradeManager.Type.SightPower)
        {
            return manager.gradeUpSightPower[level - 1].partlevel;
        }
        if (type == PlayerUpGradeManager.Type.Magazine)
        {
            return manager.gradeUpMagazine[level - 1].partlevel;
        }
        if (type == PlayerUpGradeManager.Type.Damage)
        {
            return manager.gradeUpDamage[level - 1].partlevel;
        }
        return 0;
    }

    /// <summary>
    /// Maps four abilities onto weapon upgrades: Sway to Stock, SightPower to Sight, Magazine to
    /// Magazine and Damage to Muzzle. Energy and Diamond have no weapon part.
    /// </summary>
    public static void UpDataWeaponPart()
    {
        // Subtracts 2 from the table's partlevel, so a row with partlevel 3 sets upgrade 1. An
        // ability at level 0 gets partlevel 1 from GetPartLevel and so passes -1.
        int level = GetPartLevel(PlayerUpGradeManager.Type.Sway, PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Sway)) - 2;
        PlayerData.Instance.WeaponInventory.SetAllUpgradeForItem(RangedWeaponConfig.eUpgradeType.Stock, level);
        level = GetPartLevel(PlayerUpGradeManager.Type.SightPower, PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.SightPower)) - 2;
        PlayerData.Instance.WeaponInventory.SetAllUpgradeForItem(RangedWeaponConfig.eUpgradeType.Sight, level);
        level = GetPartLevel(PlayerUpGradeManager.Type.Magazine, PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Magazine)) - 2;
        PlayerData.Instance.WeaponInventory.SetAllUpgradeForItem(RangedWeaponConfig.eUpgradeType.Magazine, level);
        level = GetPartLevel(PlayerUpGradeManager.Type.Damage, PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Damage)) - 2;
        PlayerData.Instance.WeaponInventory.SetAllUpgradeForItem(RangedWeaponConfig.eUpgradeType.Muzzle, level);
    }

    /// <summary>
    /// Maximum saved level over all six abilities. It starts from Damage and takes each other
    /// ability's level whenever that level is higher.
    /// </summary>
    public static int GetHighestLevel()
    {
        int level = PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Damage);
        if (level < PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Energy))
        {
            level = PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Energy);
        }
        if (level < PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Diamond))
        {
            level = PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Diamond);
        }
        if (level < PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Magazine))
        {
            level = PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Magazine);
        }
        if (level < PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.SightPower))
        {
            level = PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.SightPower);
        }
        if (level < PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Sway))
        {
            level = PlayerData.Instance.GetPlayerPartLevel(PlayerUpGradeManager.Type.Sway);
        }
        return level;
    }

}
