using UnityEngine;

/// <summary>
/// The weapon selection screen's description of the weapon in front: its name, type and grade,
/// and whether the player owns it.
/// </summary>
public class SelectWeaponDescription : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel TypeLabel;
	public UILabel LevelLabel;
	public GameObject Owned;

	public void UpdateDescription(string weapon_name)
	{
		RangedWeaponConfig config = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig(weapon_name);
		NameLabel.text = Localization.Get(config.DisplayName);
		TypeLabel.text = config.WeaponType.ToString();
		if (config.WeaponType == RangedWeaponConfig.eWeaponType.Rifle)
		{
			TypeLabel.text = Localization.Get("狙击枪");
		}
		else if (config.WeaponType == RangedWeaponConfig.eWeaponType.Saw)
		{
			TypeLabel.text = Localization.Get("机关枪");
		}
		LevelLabel.text = config.WeaponLevel;
		Owned.SetActive(PlayerData.Instance.WeaponInventory.HasItem(weapon_name));
	}
}
