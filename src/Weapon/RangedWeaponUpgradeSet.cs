using System.Collections.Generic;

namespace Weapon
{
	/// <summary>
	/// One part's upgrades of a weapon, stage 0 to MaxUpgradeStagePossible.
	/// </summary>
	public class RangedWeaponUpgradeSet
	{
		private List<RangedWeaponConfig> m_upgrades;

		public RangedWeaponUpgradeSet(List<RangedWeaponConfig> upgrades)
		{
			m_upgrades = new List<RangedWeaponConfig>(upgrades);
			m_upgrades.Sort((a, b) => a.Stage.CompareTo(b.Stage));
		}

		public int NumUpgrades
		{
			get { return m_upgrades.Count; }
		}

		public int MaxUpgradeStagePossible
		{
			get { return m_upgrades.Count - 1; }
		}

		/// <summary>
		/// The upgrade at that stage; null outside 0 to MaxUpgradeStagePossible, so -1 (the stock
		/// part) gives null.
		/// </summary>
		public RangedWeaponConfig GetUpgrade(int stage)
		{
			if (stage < 0 || stage >= m_upgrades.Count)
			{
				return null;
			}
			return m_upgrades[stage];
		}
	}
}
