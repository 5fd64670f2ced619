using System;
using UnityEngine;
using Weapon;

/// <summary>
/// The gun room upgrade screen's buttons for the part being looked at: the next stage's prices in
/// soft and hard currency while it can be bought (the fitted stage is the highest owned one and a
/// higher stage exists), Max at the top stage, and while the part is still being delivered the
/// time left with the price of getting it at once.
/// </summary>
public class UpgradeButtons : MonoBehaviour
{
	public GameObject ObjBtSC;
	public GameObject ObjBtHC;
	public GameObject ObjMax;
	public GameObject ObjDelivery;
	public UILabel LabelSC;
	public UILabel LabelHC;
	public UILabel LabelTime;
	public UILabel LabelGetNowHC;

	public void UpdateUpgradeButtons(string weapon_name, DeliveryManager delivery, RangedWeaponConfig.eUpgradeType type, RangedWeaponUpgradeSet upgrade_set, int equipped, int owned)
	{
		TimeSpan left = delivery.GetArriveTimeSpan(weapon_name, type.ToString(), DateTime.Now);
		bool delivering = left.TotalSeconds > 0;
		RangedWeaponConfig next = upgrade_set == null ? null : upgrade_set.GetUpgrade(equipped + 1);
		bool canBuy = !delivering && next != null && equipped == owned;

		ObjBtSC.SetActive(canBuy);
		ObjBtHC.SetActive(canBuy);
		ObjMax.SetActive(!delivering && (upgrade_set == null || owned >= upgrade_set.MaxUpgradeStagePossible));
		ObjDelivery.SetActive(delivering);
		if (canBuy)
		{
			LabelSC.text = next.SoftCurrencyCost.ToString();
			LabelHC.text = next.HardCurrencyCost.ToString();
		}
		if (delivering)
		{
			LabelTime.text = string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
			LabelGetNowHC.text = DeliveryManager.GetImmediatelyHCNeed(left).ToString();
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
}
