using UnityEngine;

/// <summary>
/// The gun room's stand for a newly bought weapon: the model turns on it, the player can turn it by
/// dragging, and after RevealTime seconds the get-weapon screen shows the weapon's name and type.
/// The model goes when that screen closes.
/// </summary>
public class GettingWeapon : MonoBehaviour
{
	public GetWeaponMenu ScrGetWeapon;
	public float RevealTime = 1.5f;
	public float SpinSpeed = 30f;

	private GameObject m_weapon;
	private float m_revealLeft;
	private bool m_dragging;

	public void InitGetWeaponMenuWithWeapon(string weapon_name)
	{
		if (m_weapon != null)
		{
			Destroy(m_weapon);
		}
		ConfigDataManager config = SingletonMonoBehaviour<ConfigDataManager>.Instance;
		RangedWeaponAssetData asset = config.GetWeaponAssetData(config.GetRangedWeaponConfig(weapon_name).AssetKey);
		m_weapon = (GameObject)Instantiate(Resources.Load(asset.ModelPath));
		m_weapon.name = weapon_name;
		m_weapon.transform.parent = transform;
		m_weapon.transform.localPosition = Vector3.zero;
		m_revealLeft = RevealTime;
		m_dragging = false;
	}

	void Update()
	{
		if (m_weapon == null)
		{
			return;
		}
		if (!ScrGetWeapon.gameObject.activeInHierarchy)
		{
			Destroy(m_weapon);
			return;
		}
		if (!m_dragging)
		{
			m_weapon.transform.Rotate(0f, SpinSpeed * Time.deltaTime, 0f);
		}
		if (m_revealLeft > 0f)
		{
			m_revealLeft -= Time.deltaTime;
			if (m_revealLeft <= 0f)
			{
				ScrGetWeapon.ShowsWeaponInfo();
			}
		}
	}

	/// <summary>
	/// A drag across the whole screen turns the weapon once round.
	/// </summary>
	public void DragGun(Vector2 delta)
	{
		m_dragging = true;
		if (m_weapon != null)
		{
			m_weapon.transform.Rotate(0f, -delta.x / Screen.width * 360f, 0f);
		}
	}

	public void DragEnd()
	{
		m_dragging = false;
	}
}
