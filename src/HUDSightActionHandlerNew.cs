using UnityEngine;

/// <summary>
/// The sight's zoom slider: from the sight's power 1 up to its full power.
/// </summary>
public class HUDSightActionHandlerNew : MonoBehaviour
{
	public UISlider zoomSlider;
	public GameObject powerThumb;
	public GameObject TeachPane;

	/// <summary>
	/// The slider starts at the weapon's zoom; the tutorial hears the sight open.
	/// </summary>
	void OnEnable()
	{
		Weapon.RangedWeapon weapon = SingletonMonoBehaviour<Main>.Instance.Player.ActiveWeapon;
		zoomSlider.value = weapon.Sight.MaxPower > 1f ? (weapon.Sight.Power - 1f) / (weapon.Sight.MaxPower - 1f) : 0f;
		GameObject teach = GameObject.Find("TeachMenu");
		if (teach != null)
		{
			teach.GetComponent<TeachMenu>().NextSight(this);
		}
	}

	public void OnZoomChange()
	{
		SingletonMonoBehaviour<Main>.Instance.Player.control.SetZoom(zoomSlider.value);
	}
}
