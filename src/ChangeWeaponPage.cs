/*
 * Shows a popup that lets the player put a chosen weapon into the primary or secondary slot. Creat
 * loads the prefab, parents it under the UI root and calls Init. Init fills three display rows:
 * index 0 for the chosen weapon, 1 for the current primary and 2 for the current secondary.
 * SelectPrimary and SelectSecondary write the chosen weapon into a slot through PlayerData and
 * then call Close. Close asks the owning weapon shop to refresh its cards and then destroys the
 * popup.
 */
using System;
using UnityEngine;

public class ChangeWeaponPage : MonoBehaviour
{
	public UIButton primaryButton;

	public UIButton secondaryButton;

	public UIButton closeButton;

	private string selectWeaponName;

	private string primaryWeaponName;

	private string secondaryWeaponName;

	private GameWeaponShop gameWeaponShop;

	/// <summary>
	/// These four arrays are indexed the same way as slotWeaponNames in Init, so each needs at
	/// least three entries assigned in the prefab.
	/// </summary>
	public UISprite[] weaponSprite = new UISprite[3];

	public UILabel[] weaponName = new UILabel[3];

	public UILabel[] weaponDamage = new UILabel[3];

	public UILabel[] weaponNextDamage = new UILabel[3];

	public static void Creat(string _weaponName, GameWeaponShop _weaponShop)
	{
		GameObject original = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/ChangeWeaponPage", typeof(GameObject));
		GameObject pageObject = NGUITools.AddChild(Main.Instance.UIRoot.gameObject, original);
		ChangeWeaponPage page = pageObject.GetComponent<ChangeWeaponPage>();
		page.Init(_weaponName, _weaponShop);
	}

	public void Init(string _weaponName, GameWeaponShop _weaponShop)
	{
		string[] slotWeaponNames = new string[3];
		this.gameWeaponShop = _weaponShop;
		slotWeaponNames[0] = (this.selectWeaponName = _weaponName);
		slotWeaponNames[1] = (this.primaryWeaponName = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));
		slotWeaponNames[2] = (this.secondaryWeaponName = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary));
		for (int i = 0; i < 3; i++)
		{
			// The sprite name is looked up in the localization table by weapon name, while the
			// name label below uses the config's DisplayName as it is.
			this.weaponSprite[i].spriteName = Localization.Get(slotWeaponNames[i]);
			Weapon.RangedWeaponConfigTable rangedWeaponConfigTable = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(slotWeaponNames[i]);
			RangedWeaponConfig baseConfigData = rangedWeaponConfigTable.GetBaseConfigData();
			this.weaponName[i].text = baseConfigData.DisplayName;
			// Damage shows the value for the weapon's current upgrade and the next label shows the
			// max config's value; each number is appended to an empty string to make the text.
			this.weaponDamage[i].text = string.Empty + GetWeaponData.GetWeaponCurrentConfig(slotWeaponNames[i]).Damage;
			this.weaponNextDamage[i].text = string.Empty + GetWeaponData.GetWeaponMaxConfig(slotWeaponNames[i]).Damage;
		}
	}

	public void SelectPrimary()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		PlayerData.Instance.SetWeaponForSlot(this.selectWeaponName, PlayerData.eWeaponSlot.Primary);
		this.Close();
	}

	public void SelectSecondary()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		PlayerData.Instance.SetWeaponForSlot(this.selectWeaponName, PlayerData.eWeaponSlot.Secondary);
		this.Close();
	}

	public void Close()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		// The shop is refreshed before the popup is destroyed so its cards show the new slot
		// labels. gameWeaponShop is set only in Init, so Close depends on Init having run.
		this.gameWeaponShop.ResetList();
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
