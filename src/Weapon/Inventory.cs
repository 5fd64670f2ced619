using System.Collections.Generic;
using UnityEngine;

namespace Weapon
{
	/// <summary>
	/// The weapons the player owns and, per weapon and part, the upgrade stage fitted and the
	/// highest stage bought (-1 is the weapon's stock part). Everything is kept in PlayerPrefs under the given prefix.
	/// </summary>
	public class Inventory
	{
		private readonly string m_prefix;
		private readonly List<string> m_items = new List<string>();

		public Inventory(string prefix)
		{
			m_prefix = prefix;
			string saved = PlayerPrefs.GetString(m_prefix, "");
			if (saved.Length > 0)
			{
				m_items.AddRange(saved.Split('|'));
			}
		}

		public int NumItems
		{
			get { return m_items.Count; }
		}

		public string GetItemName(int index)
		{
			return m_items[index];
		}

		public bool HasItem(string name)
		{
			return m_items.Contains(name);
		}

		public void AddItem(string name)
		{
			if (HasItem(name))
			{
				return;
			}
			m_items.Add(name);
			Save();
		}

		public void RemoveItem(string name)
		{
			if (m_items.Remove(name))
			{
				Save();
			}
		}

		public int GetUpgradeForItem(string name, RangedWeaponConfig.eUpgradeType type)
		{
			return PlayerPrefs.GetInt(Key(name, type, "fit"), -1);
		}

		public void SetUpgradeForItem(string name, RangedWeaponConfig.eUpgradeType type, int stage)
		{
			PlayerPrefs.SetInt(Key(name, type, "fit"), stage);
		}

		/// <summary>Fits the stage of one part on every weapon owned.</summary>
		public void SetAllUpgradeForItem(RangedWeaponConfig.eUpgradeType type, int stage)
		{
			foreach (string name in m_items)
			{
				SetUpgradeForItem(name, type, stage);
			}
		}

		public int GetMaxUpgradeStageOwnedForItem(string name, RangedWeaponConfig.eUpgradeType type)
		{
			return PlayerPrefs.GetInt(Key(name, type, "owned"), -1);
		}

		public void SetMaxUpgradeStageOwnedForItem(string name, RangedWeaponConfig.eUpgradeType type, int stage)
		{
			PlayerPrefs.SetInt(Key(name, type, "owned"), stage);
		}

		/// <summary>The weapon's auto upgrade, an ItemSlotSaveData.AutoUpgradeStatus.</summary>
		public void SetAutoUpgrade(string name, int status)
		{
			PlayerPrefs.SetInt(m_prefix + "." + name + ".auto", status);
		}

		private string Key(string name, RangedWeaponConfig.eUpgradeType type, string what)
		{
			return m_prefix + "." + name + "." + type + "." + what;
		}

		private void Save()
		{
			PlayerPrefs.SetString(m_prefix, string.Join("|", m_items.ToArray()));
		}
	}
}
