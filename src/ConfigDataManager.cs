/*
 * Loads every game table once in Awake, reading each data file through ConfigDataUtil with the
 * AssetManager's ResourceManager and keeping the rows in dictionaries keyed by their name field.
 * The getters only look rows up in those dictionaries. Ranged weapons are built in two passes.
 * Rows without an upgrade type are weapons, and the other rows are grouped by name as upgrade
 * parts. Each weapon is then paired with one parts group in a RangedWeaponConfigTable.
 */
using System.Collections.Generic;
using Weapon;

/// <summary>
/// The game's tables, loaded from the data files once when it wakes (Main adds it), and their
/// lookups by name; an unknown name gives null.
/// </summary>
public class ConfigDataManager : SingletonMonoBehaviour<ConfigDataManager>
{
	private List<string> m_rangedWeaponNames = new List<string>();
	private Dictionary<string, RangedWeaponConfigTable> m_rangedWeaponTables = new Dictionary<string, RangedWeaponConfigTable>();
	private Dictionary<string, RangedWeaponAssetData> m_weaponAssets;
	private Dictionary<string, SightAssetData> m_sightAssets;
	private Dictionary<string, MuzzleAttachmentAssetData> m_muzzleAssets;
	private Dictionary<string, AssetPath> m_magazinePaths;
	private Dictionary<string, AssetPath> m_projectilePaths;
	private List<string> m_regionNames = new List<string>();
	private Dictionary<string, RegionData> m_regions;
	private List<string> m_missionNames = new List<string>();
	private Dictionary<string, MissionData> m_missions;
	private Dictionary<string, UnlockData> m_unlocks;
	private Dictionary<string, UnitData> m_units;
	private Dictionary<string, UnitProp> m_unitProps;
	private Dictionary<string, UnitAssetData> m_unitAssets;
	private Dictionary<string, CarrierData> m_carriers;
	private PlayerConstants m_playerConstants;

	void Awake()
	{
		// Base rows are keyed by name, so when two base rows share a name the later one replaces
		// the earlier.
		Dictionary<string, RangedWeaponConfig> weapons = new Dictionary<string, RangedWeaponConfig>();
		Dictionary<string, List<RangedWeaponConfig>> parts = new Dictionary<string, List<RangedWeaponConfig>>();
		foreach (RangedWeaponConfig row in Load<RangedWeaponConfig>("Data/RangedWeaponConfig"))
		{
			// A row with no upgrade type is a weapon's base data; continue keeps it out of the
			// parts groups.
			if (row.UpgradeType == RangedWeaponConfig.eUpgradeType.None)
			{
				weapons[row.Name] = row;
				continue;
			}
			if (!parts.ContainsKey(row.Name))
			{
				parts[row.Name] = new List<RangedWeaponConfig>();
			}
			parts[row.Name].Add(row);
		}
		foreach (RangedWeaponConfig weapon in weapons.Values)
		{
			List<RangedWeaponConfig> weaponParts;
			// Parts names a group of upgrade rows, which several weapons may share; when it is
			// empty, the weapon's own name is used. For example, a weapon "A" whose Parts is "B"
			// gets the upgrade rows named "B". A weapon with no matching group gets an empty list,
			// never null.
			if (!parts.TryGetValue(string.IsNullOrEmpty(weapon.Parts) ? weapon.Name : weapon.Parts, out weaponParts))
			{
				weaponParts = new List<RangedWeaponConfig>();
			}
			// Names come from the deduplicated weapons dictionary, so each weapon name is listed
			// once.
			m_rangedWeaponNames.Add(weapon.Name);
			m_rangedWeaponTables[weapon.Name] = new RangedWeaponConfigTable(weapon, weaponParts);
		}
		m_weaponAssets = Table<RangedWeaponAssetData>("Data/RangedWeaponAssetData", row => row.Name);
		m_sightAssets = Table<SightAssetData>("Data/SightAssetData", row => row.Name);
		m_muzzleAssets = Table<MuzzleAttachmentAssetData>("Data/MuzzleAttachmentAssetData", row => row.Name);
		m_magazinePaths = Table<AssetPath>("Data/MagazineAssetPath", row => row.Name);
		m_projectilePaths = Table<AssetPath>("Data/ProjectileModelAssetPath", row => row.Name);
		m_regions = Table<RegionData>("Data/RegionData", row => row.Name);
		// Keys come from the dictionary, so a region named twice in the data is listed once, with
		// its last row kept.
		m_regionNames.AddRange(m_regions.Keys);
		m_missions = Table<MissionData>("Data/MissionData", row => row.Name);
		m_missionNames.AddRange(m_missions.Keys);
		m_unlocks = Table<UnlockData>("Data/UnlockData", row => row.Name);
		// The unit tables key on their lowercase name field, while the tables above use Name.
		m_units = Table<UnitData>("Data/UnitData", row => row.name);
		m_unitProps = Table<UnitProp>("Data/UnitProp", row => row.name);
		m_unitAssets = Table<UnitAssetData>("Data/UnitAssetData", row => row.name);
		m_carriers = Table<CarrierData>("Data/CarrierData", row => row.name);
		List<PlayerConstants> constants = Load<PlayerConstants>("Data/PlayerConstants");
		// Only the first PlayerConstants row is used; an empty file leaves PlayerConstants null.
		m_playerConstants = constants.Count > 0 ? constants[0] : null;
	}

	/// <summary>
	/// The weapons' names in the order of the data; a new list each time.
	/// </summary>
	public List<string> RangedWeaponNames
	{
		// Returns a copy, so callers cannot change the stored order or contents.
		get { return new List<string>(m_rangedWeaponNames); }
	}

	public RangedWeaponConfigTable GetRangedWeaponConfigTable(string weaponName)
	{
		return Find(m_rangedWeaponTables, weaponName);
	}

	/// <summary>
	/// The weapon's base data (without its parts).
	/// </summary>
	public RangedWeaponConfig GetRangedWeaponConfig(string weaponName)
	{
		RangedWeaponConfigTable table = GetRangedWeaponConfigTable(weaponName);
		// Null when the weapon name is unknown or null, since Find returns null in both cases.
		return table == null ? null : table.GetBaseConfigData();
	}

	public RangedWeaponAssetData GetWeaponAssetData(string assetKey)
	{
		return Find(m_weaponAssets, assetKey);
	}

	public SightAssetData GetSightAssetData(string assetKey)
	{
		return Find(m_sightAssets, assetKey);
	}

	public MuzzleAttachmentAssetData GetMuzzleAttachmentAssetData(string assetKey)
	{
		return Find(m_muzzleAssets, assetKey);
	}

	public AssetPath GetMagazineAssetPath(string assetKey)
	{
		return Find(m_magazinePaths, assetKey);
	}

	/// <summary>
	/// The bullet model of a weapon, by the name of its RangedWeaponAssetData.
	/// </summary>
	public AssetPath GetProjectileModelAssetPath(string weaponAssetName)
	{
		return Find(m_projectilePaths, weaponAssetName);
	}

	/// <summary>
	/// The regions' names in the order of the data.
	/// </summary>
	public List<string> RegionNames
	{
		get { return new List<string>(m_regionNames); }
	}

	public RegionData GetRegionData(string regionName)
	{
		return Find(m_regions, regionName);
	}

	/// <summary>
	/// The missions' names in the order of the data.
	/// </summary>
	public List<string> MissionNames
	{
		get { return new List<string>(m_missionNames); }
	}

	public MissionData GetMissionData(string missionName)
	{
		return Find(m_missions, missionName);
	}

	public UnlockData GetUnlockData(string unlockName)
	{
		return Find(m_unlocks, unlockName);
	}

	public UnitData GetUnitData(string unitName)
	{
		return Find(m_units, unitName);
	}

	public UnitProp GetUnitProp(string propName)
	{
		return Find(m_unitProps, propName);
	}

	public UnitAssetData GetUnitAssetData(string assetName)
	{
		return Find(m_unitAssets, assetName);
	}

	public CarrierData GetCarrierData(string carrierName)
	{
		return Find(m_carriers, carrierName);
	}

	public PlayerConstants PlayerConstants
	{
		get { return m_playerConstants; }
	}

	private static List<T> Load<T>(string path) where T : class
	{
		List<T> rows = new List<T>();
		foreach (object row in ConfigDataUtil.LoadAndImportData(AssetManager.Instance.ResourceManager, path))
		{
			// Every row is cast to T, so a file whose rows are of another class throws
			// InvalidCastException here.
			rows.Add((T)row);
		}
		return rows;
	}

	private static Dictionary<string, T> Table<T>(string path, System.Func<T, string> key) where T : class
	{
		Dictionary<string, T> table = new Dictionary<string, T>();
		foreach (T row in Load<T>(path))
		{
			// A repeated key overwrites the earlier row, so the last row wins. A row whose key is
			// null makes the Dictionary indexer throw.
			table[key(row)] = row;
		}
		return table;
	}

	private static T Find<T>(Dictionary<string, T> table, string name) where T : class
	{
		T row;
		// The null check comes first because Dictionary.TryGetValue throws on a null key; this way
		// a null name gives null like an unknown one.
		if (name != null && table.TryGetValue(name, out row))
		{
			return row;
		}
		return null;
	}
}
