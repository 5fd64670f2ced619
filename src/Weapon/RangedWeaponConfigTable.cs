using System.Collections.Generic;

namespace Weapon
{
	/// <summary>
	/// A weapon's base data with its parts: for each part type the stock part (stage -1) and the
	/// upgrade set (stages 0 and up).
	/// </summary>
	public class RangedWeaponConfigTable
	{
		private RangedWeaponConfig m_baseConfig;
		private SortedDictionary<RangedWeaponConfig.eUpgradeType, RangedWeaponConfig> m_baseUpgrades = new SortedDictionary<RangedWeaponConfig.eUpgradeType, RangedWeaponConfig>();
		private Dictionary<RangedWeaponConfig.eUpgradeType, RangedWeaponUpgradeSet> m_upgradeSets = new Dictionary<RangedWeaponConfig.eUpgradeType, RangedWeaponUpgradeSet>();

		public RangedWeaponConfigTable(RangedWeaponConfig baseConfig, List<RangedWeaponConfig> parts)
		{
			m_baseConfig = baseConfig;
			Dictionary<RangedWeaponConfig.eUpgradeType, List<RangedWeaponConfig>> stages = new Dictionary<RangedWeaponConfig.eUpgradeType, List<RangedWeaponConfig>>();
			foreach (RangedWeaponConfig part in parts)
			{
				if (part.Stage < 0)
				{
					m_baseUpgrades[part.UpgradeType] = part;
					continue;
				}
				if (!stages.ContainsKey(part.UpgradeType))
				{
					stages[part.UpgradeType] = new List<RangedWeaponConfig>();
				}
				stages[part.UpgradeType].Add(part);
			}
			foreach (KeyValuePair<RangedWeaponConfig.eUpgradeType, List<RangedWeaponConfig>> set in stages)
			{
				m_upgradeSets[set.Key] = new RangedWeaponUpgradeSet(set.Value);
			}
		}

		public RangedWeaponConfig GetBaseConfigData()
		{
			return m_baseConfig;
		}

		/// <summary>
		/// The stock part of that type, or null when the weapon has none.
		/// </summary>
		public RangedWeaponConfig GetBaseUpgrade(RangedWeaponConfig.eUpgradeType type)
		{
			RangedWeaponConfig part;
			return m_baseUpgrades.TryGetValue(type, out part) ? part : null;
		}

		/// <summary>
		/// Null when the weapon can't upgrade that part.
		/// </summary>
		public RangedWeaponUpgradeSet GetUpgradeSet(RangedWeaponConfig.eUpgradeType type)
		{
			RangedWeaponUpgradeSet set;
			return m_upgradeSets.TryGetValue(type, out set) ? set : null;
		}

		/// <summary>
		/// A new copy of the base data with every stock part combined, for the caller to combine
		/// the fitted upgrades into.
		/// </summary>
		public RangedWeaponConfig CalcCombinedBaseData()
		{
			RangedWeaponConfig config = m_baseConfig.Copy();
			foreach (RangedWeaponConfig part in m_baseUpgrades.Values)
			{
				config.Combine(part);
			}
			return config;
		}
	}
}
