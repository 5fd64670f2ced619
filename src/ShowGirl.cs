using UnityEngine;

/// <summary>
/// The girl's model: the weapon sits in her right hand slot, between the grips rightWeapon and
/// leftWeapon, and she fires it once every shoot time; fxIdx counts her shots since the weapon
/// was handed to her (each plays the model's "Shoot" clip).
/// </summary>
public class ShowGirl : MonoBehaviour
{
	public Transform rightWeapon;
	public Transform leftWeapon;
	public Transform rightHandSlot;
	public int fxIdx;

	private Transform m_weapon;
	private float m_shootTime;
	private float m_shootCount;

	public void ChangeWeapon(Transform weapon, RangedWeaponConfig config)
	{
		m_weapon = weapon;
		m_shootCount = 0f;
	}

	public void SetShootTime(float seconds)
	{
		m_shootTime = seconds;
		m_shootCount = 0f;
	}

	void Update()
	{
		if (m_weapon == null || m_shootTime <= 0f)
		{
			return;
		}
		m_shootCount += Time.deltaTime;
		if (m_shootCount >= m_shootTime)
		{
			m_shootCount -= m_shootTime;
			fxIdx++;
			if (GetComponent<Animation>() != null)
			{
				GetComponent<Animation>().Play("Shoot");
			}
		}
	}
}
