using UnityEngine;

namespace Weapon
{
	/// <summary>
	/// A gun the player carries: its figures (the weapon's data with the parts the player owns and
	/// the player's own upgrades), its model, the rounds left in the magazine and the reload.
	/// </summary>
	public class RangedWeapon : MonoBehaviour
	{
		/// <summary>
		/// The sight's zoom: Power now, from 1 up to MaxPower.
		/// </summary>
		public class SightZoom
		{
			public float Power = 1f;
			public float MaxPower = 1f;
		}

		public string Name;
		public RangedWeaponConfig ConfigData;
		public RangedWeaponAssetData AssetData;
		public SightZoom Sight = new SightZoom();
		public RangedWeaponHotSpots HotSpots;
		public Magazine Magazine;
		public int Ammo;

		private float m_reloadLeft;

		public bool IsReloading
		{
			get { return m_reloadLeft > 0f; }
		}

		/// <summary>
		/// The player's weapon of that name, its model held by holder, with a full magazine.
		/// </summary>
		public static RangedWeapon Create(string weaponName, Transform holder)
		{
			RangedWeaponConfig data = GetWeaponData.GetWeaponCurrentConfig(weaponName);
			data.Damage *= PlayerUpGradeManager.GetCurrentPartTimes(PlayerUpGradeManager.Type.Damage);
			data.SightMaxPower *= PlayerUpGradeManager.GetCurrentPartTimes(PlayerUpGradeManager.Type.SightPower);
			data.MagazineCapacity = Mathf.RoundToInt(data.MagazineCapacity * PlayerUpGradeManager.GetCurrentPartTimes(PlayerUpGradeManager.Type.Magazine));
			data.Sway /= PlayerUpGradeManager.GetCurrentPartTimes(PlayerUpGradeManager.Type.Sway);

			RangedWeaponAssetData asset = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetWeaponAssetData(data.AssetKey);
			Object model = asset != null ? Resources.Load(asset.ModelPath, typeof(GameObject)) : null;
			GameObject go = model != null ? (GameObject)Instantiate(model) : new GameObject();
			go.name = weaponName;
			go.transform.parent = holder;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;

			RangedWeapon weapon = go.AddComponent<RangedWeapon>();
			weapon.Name = weaponName;
			weapon.ConfigData = data;
			weapon.AssetData = asset;
			weapon.Sight.MaxPower = Mathf.Max(1f, data.SightMaxPower);
			weapon.HotSpots = new RangedWeaponHotSpots();
			weapon.HotSpots.Init(go);
			weapon.Magazine = go.AddComponent<Magazine>();
			weapon.Ammo = data.MagazineCapacity;
			return weapon;
		}

		/// <summary>
		/// Starts refilling the magazine, which takes the weapon's magazine reload time; false when
		/// it is full or already reloading.
		/// </summary>
		public bool Reload()
		{
			if (IsReloading || Ammo >= ConfigData.MagazineCapacity)
			{
				return false;
			}
			m_reloadLeft = Mathf.Max(ConfigData.ReloadMagazine, 0.01f);
			return true;
		}

		void Update()
		{
			if (IsReloading)
			{
				m_reloadLeft -= Time.deltaTime;
				if (m_reloadLeft <= 0f)
				{
					Ammo = ConfigData.MagazineCapacity;
				}
			}
		}
	}
}
