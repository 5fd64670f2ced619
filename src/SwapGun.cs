using UnityEngine;

/// <summary>
/// The upgrade screen's two buttons that show the primary or the secondary weapon; the one whose
/// weapon is on display is lit.
/// </summary>
public class SwapGun : MonoBehaviour
{
	public UIButton MainButton;
	public UIButton BackupButton;

	public void UpdateSwapGun(DisplayWeaponController.eDisplayWeaponSlot slot)
	{
		MainButton.SetState(slot == DisplayWeaponController.eDisplayWeaponSlot.Primary ? UIButtonColor.State.Pressed : UIButtonColor.State.Normal, true);
		BackupButton.SetState(slot == DisplayWeaponController.eDisplayWeaponSlot.Secondary ? UIButtonColor.State.Pressed : UIButtonColor.State.Normal, true);
	}

	/// <summary>
	/// Lets the buttons take touches, or not.
	/// </summary>
	public void EnableOrDis(bool b)
	{
		MainButton.GetComponent<BoxCollider>().enabled = b;
		BackupButton.GetComponent<BoxCollider>().enabled = b;
	}
}
