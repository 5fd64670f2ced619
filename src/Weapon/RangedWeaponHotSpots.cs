using System.Collections.Generic;
using UnityEngine;

namespace Weapon
{
	/// <summary>
	/// The points of a weapon model where its parts are fitted: the model's children named
	/// SightHotSpot, MuzzleHotSpot and MagazineHotSpot. A model without one uses its own root.
	/// </summary>
	public class RangedWeaponHotSpots
	{
		public enum eType
		{
			Sight,
			Muzzle,
			Magazine,
		}

		private Dictionary<eType, Transform> m_spots = new Dictionary<eType, Transform>();

		public void Init(GameObject weapon)
		{
			foreach (eType type in System.Enum.GetValues(typeof(eType)))
			{
				GameObject spot = weapon.FindChildByName(type + "HotSpot");
				m_spots[type] = spot != null ? spot.transform : weapon.transform;
			}
		}

		public Transform this[eType type]
		{
			get { return m_spots[type]; }
		}
	}
}
