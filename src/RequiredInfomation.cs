using UnityEngine;

/// <summary>
/// The upgrade screen's note of what a mission asks of the weapon: for the figure the player was
/// sent to raise (RequiredType, Null when none), the part that still falls short, and a button
/// that turns to it. It shows only for an equipped weapon and while something falls short.
/// </summary>
public class RequiredInfomation : MonoBehaviour
{
	public UpgradeUIController ScrUpgradeUIController;
	public MissionData.eRecommendationStatisticType RequiredType;
	public GameObject Panel;
	public UILabel LabelPart;
	public GameObject ObjOnPart;
	public BoxCollider GoButton;

	private bool m_forEquipped = true;
	private bool m_enabled = true;

	public void UpdateRequirementList(RangedWeaponConfig.eUpgradeType type)
	{
		string part = RequiredPart();
		Panel.SetActive(part != null);
		if (part != null)
		{
			LabelPart.text = RangedWeaponConfig.GetUpgradeTypeString((RangedWeaponConfig.eUpgradeType)System.Enum.Parse(typeof(RangedWeaponConfig.eUpgradeType), part));
			ObjOnPart.SetActive(part == type.ToString());
		}
	}

	/// <summary>
	/// Turns the option list to the part that still falls short, if any.
	/// </summary>
	public void GoToDisqualifiedPart()
	{
		if (m_enabled)
		{
			ScrUpgradeUIController.ToRequiredPart(RequiredPart());
		}
	}

	public void EnableOrDis(bool b)
	{
		m_enabled = b;
		GoButton.enabled = b;
	}

	public void Visibility(string weapon_name)
	{
		m_forEquipped = weapon_name == PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary)
			|| weapon_name == PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);
	}

	private string RequiredPart()
	{
		if (!m_forEquipped || RequiredType == MissionData.eRecommendationStatisticType.Null)
		{
			return null;
		}
		return ScrUpgradeUIController.GetRequiredPartNameByType(RequiredType);
	}
}
