/*
 * Draws one weapon card in the shop and routes its buttons. Init reads the weapon's base config
 * for its name, type and star rating, then calls ResetInfo. ResetInfo sets the card's state from
 * PlayerData: equipped as primary, equipped as secondary, owned, or priced for purchase.
 * EquipWeapon opens ChangeWeaponPage. UpdataButton opens WeaponBuy for an unowned weapon, or hides
 * the shop and opens the upgrade page for an owned one. Update fades the card's page dot as the
 * card moves sideways away from it.
 */
using UnityEngine;

public class GameShopWeaponItem : MonoBehaviour
{
	/// <summary>
	/// Unowned weapons with these two names get the extra unlock overlay in ResetInfo.
	/// </summary>
	public const string level2name = "Archer LMG-6E2";

	public const string level3name = "QuinnOsprey";

	public GameWeaponShop weaponShop;

	public UISprite paneBack;

	public UISprite weaponSprite;

	public UISprite[] star = new UISprite[5];

	public UILabel typeLable;

	public UILabel nameLable;

	public UILabel damageLable;

	public UILabel nextDamageLable;

	public UILabel equipLable;

	public UILabel buttonLable;

	public UISprite infoBack;

	public UISprite infoMark;

	public UILabel infoMoneyLable;

	public UIButton equipButton;

	public UISprite perUnlockSprite;

	public UISprite perPaneSprite;

	public UISprite dot;

    private string weaponName;

    private RangedWeaponConfig weaponConfig;

	public void Init(string _weaponName)
	{
		this.weaponName = _weaponName;
		// The sprite and the first name label both use the raw weapon name; the label is replaced
		// a few lines below with the localized DisplayName.
		this.weaponSprite.spriteName = this.weaponName;
		this.nameLable.text = this.weaponName;
		Weapon.RangedWeaponConfigTable rangedWeaponConfigTable = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(this.weaponName);
		RangedWeaponConfig baseConfigData = rangedWeaponConfigTable.GetBaseConfigData();
		this.weaponConfig = baseConfigData;
		this.nameLable.text = Localization.Get(baseConfigData.DisplayName);
		// Any weapon type other than these four leaves typeLable as the prefab set it.
		if (baseConfigData.WeaponType == RangedWeaponConfig.eWeaponType.Saw)
		{
			this.typeLable.text = Localization.Get("机关枪");
		}
		else if (baseConfigData.WeaponType == RangedWeaponConfig.eWeaponType.Rifle)
		{
			this.typeLable.text = Localization.Get("狙击枪");
		}
		else if (baseConfigData.WeaponType == RangedWeaponConfig.eWeaponType.Shotgun)
		{
			this.typeLable.text = Localization.Get("散弹枪");
		}
		else if (baseConfigData.WeaponType == RangedWeaponConfig.eWeaponType.AssaultRifle)
		{
			this.typeLable.text = Localization.Get("冲锋枪");
		}
		// Levels map as C=1, B=2, A=3, S=4 and SS=5 stars, and any other level keeps 1. Stars are
		// only switched on here, never off, and SS needs all five star entries.
		int starCount = 1;
		if (baseConfigData.WeaponLevel == "C")
		{
			starCount = 1;
		}
		else if (baseConfigData.WeaponLevel == "B")
		{
			starCount = 2;
		}
		else if (baseConfigData.WeaponLevel == "A")
		{
			starCount = 3;
		}
		else if (baseConfigData.WeaponLevel == "S")
		{
			starCount = 4;
		}
		else if (baseConfigData.WeaponLevel == "SS")
		{
			starCount = 5;
		}
		for (int i = 0; i < starCount; i++)
		{
			this.star[i].gameObject.SetActive(true);
		}
		this.ResetInfo();
	}

	public void ResetInfo()
	{
		// Every optional element is reset first, so a card whose state changes, for example after
		// re-equipping, drops the overlays of its old state.
		this.equipLable.gameObject.SetActive(false);
		this.paneBack.spriteName = "pane0";
		this.equipButton.gameObject.SetActive(false);
		this.infoBack.gameObject.SetActive(false);
		this.perPaneSprite.gameObject.SetActive(false);
		this.perUnlockSprite.gameObject.SetActive(false);
		// The equipped slots are checked before the inventory, so an equipped weapon shows its
		// slot label instead of the equip button.
		if (this.weaponName == PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary))
		{
			this.paneBack.spriteName = "pane3";
			this.equipLable.gameObject.SetActive(true);
			this.equipLable.text = Localization.Get("主手");
			this.buttonLable.text = Localization.Get("升级");
		}
		else if (this.weaponName == PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary))
		{
			this.paneBack.spriteName = "pane3";
			this.equipLable.gameObject.SetActive(true);
			this.equipLable.text = Localization.Get("副手");
			this.buttonLable.text = Localization.Get("升级");
		}
		else if (PlayerData.Instance.WeaponInventory.HasItem(this.weaponName))
		{
			this.buttonLable.text = Localization.Get("升级");
			this.equipButton.gameObject.SetActive(true);
		}
		else
		{
			this.buttonLable.text = Localization.Get("购买");
			this.infoBack.gameObject.SetActive(true);
			// The icon and the price follow whichever currency GetWeaponCostIsHard reports for
			// this weapon.
			if (GetWeaponData.GetWeaponCostIsHard(this.weaponName))
			{
				this.infoMark.spriteName = "GiftGet5";
				this.infoMoneyLable.text = string.Empty + this.weaponConfig.HardCurrencyCost;
			}
			else
			{
				this.infoMark.spriteName = "GiftGet6";
				this.infoMoneyLable.text = string.Empty + this.weaponConfig.SoftCurrencyCost;
			}
			if (this.weaponName == level2name || this.weaponName == level3name)
			{
				this.perPaneSprite.gameObject.SetActive(true);
				this.perUnlockSprite.gameObject.SetActive(true);
			}
		}
		// The damage labels are refreshed in every state, including for unowned weapons.
		this.damageLable.text = string.Empty + GetWeaponData.GetWeaponCurrentConfig(this.weaponName).Damage;
		this.nextDamageLable.text = string.Empty + GetWeaponData.GetWeaponMaxConfig(this.weaponName).Damage;
	}

	public void EquipWeapon()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		ChangeWeaponPage.Creat(this.weaponName, this.weaponShop);
	}

	public void UpdataButton()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		// Ownership decides the action: an unowned weapon opens WeaponBuy with its base config,
		// and an owned one hides the shop and opens the upgrade page for that weapon.
		if (!PlayerData.Instance.WeaponInventory.HasItem(this.weaponName))
		{
			WeaponBuy.creat(this.weaponConfig, null, this.weaponShop);
		}
		else
		{
			Main.Instance.TopMenu.MainMenu.gameShop.gameObject.SetActive(false);
			WeaponUpgradeController weaponUpgradeController = Main.Instance.TopMenu.ToWeaponUpGradePage();
			weaponUpgradeController.InitUpgradeWithWeapon(this.weaponName);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (this.dot != null)
		{
			// Only the horizontal distance counts. A card 0.3 units from its dot gives alpha 0.7,
			// and at 1 unit or more the dot is fully transparent. Cards with no dot skip this.
			float distance = base.transform.position.x - this.dot.transform.position.x;
			distance = Mathf.Abs(distance);
			if (distance <= 1f)
			{
				this.dot.alpha = 1f - distance;
			}
			else
			{
				this.dot.alpha = 0f;
			}
		}
	}
}
