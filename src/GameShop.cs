/*
 * Switches the shop between four tab pages and forwards product buttons to purchases. TouchButton
 * and SelectType both end in SelectButton. SelectButton deactivates every page and tab highlight,
 * then activates only the one that matches the given button. BuyGoodsButton maps the pressed goods
 * button to a product id on BusinessApi and asks BusinessApi to purchase that product.
 */
using UnityEngine;

public class GameShop : MonoBehaviour
{
	public enum PageType
	{
		Weapon,
		SpecialWeapon,
		ToolShop,
		GiftBag
	}

	public GameWeaponShop gameWeaponShop;

	public GameWeaponShop gameSpecialWeaponShop;

	public GameObject gameToolShop;

	public GameObject gameGiftBagShop;

	public GameShopTopButton gameWeaponButton;

	public GameShopTopButton gameSpecialWeaponButton;

	public GameShopTopButton gameToolButton;

	public GameShopTopButton gameGiftBagButton;

	public UIButton goodsGrenade;

	public UIButton goodsHealth;

	public UIButton goodsRPG;

	public UIButton goodsDiamond;

	public UIButton goodsChaozi;

	public UIButton goodsTuhaojin;

	private void Start()
	{
		// Sends a page analytics event once, when this component first starts.
		Umeng.Analytics.Event("Page", "WeaponShopPage");
	}

	private void Update()
	{
	}

	public void TouchButton()
	{
		// UIButton.current is set by NGUI while a button's event is being handled, so this works
		// as a button callback; called at any other time, it passes whatever current holds then.
		this.SelectButton(UIButton.current);
	}

	public void SelectType(PageType type)
	{
		switch (type)
		{
		case PageType.Weapon:
			this.SelectButton(this.gameWeaponButton.button);
			break;
		case PageType.SpecialWeapon:
			this.SelectButton(this.gameSpecialWeaponButton.button);
			break;
		case PageType.ToolShop:
			this.SelectButton(this.gameToolButton.button);
			break;
		case PageType.GiftBag:
			this.SelectButton(this.gameGiftBagButton.button);
			break;
		}
	}

	public void SelectButton(UIButton button)
	{
		// Everything is hidden first so that at most one page and one highlight stay visible. A
		// button that matches none of the four tabs leaves all pages hidden.
		this.gameWeaponShop.gameObject.SetActive(false);
		this.gameSpecialWeaponShop.gameObject.SetActive(false);
		this.gameToolShop.gameObject.SetActive(false);
		this.gameGiftBagShop.gameObject.SetActive(false);
		this.gameWeaponButton.Hide();
		this.gameSpecialWeaponButton.Hide();
		this.gameToolButton.Hide();
		this.gameGiftBagButton.Hide();
		if (button == this.gameWeaponButton.button)
		{
			this.gameWeaponShop.gameObject.SetActive(true);
			this.gameWeaponButton.Show();
		} 
		else if (button == this.gameSpecialWeaponButton.button)
		{
			this.gameSpecialWeaponShop.gameObject.SetActive(true);
			this.gameSpecialWeaponButton.Show();
		} 
		else if (button == this.gameToolButton.button)
		{
			this.gameToolShop.gameObject.SetActive(true);
			this.gameToolButton.Show();
		} 
		else if (button == this.gameGiftBagButton.button)
		{
			this.gameGiftBagShop.gameObject.SetActive(true);
			this.gameGiftBagButton.Show();
		}
		// The click sound plays even when no page matched.
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select, false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
	}

	public void BuyGoodsButton()
	{

		// Each press buys at most one product. A current button that matches none of the six buys
		// nothing but still plays the click sound.
		if (UIButton.current == this.goodsGrenade)
		{
			SingletonMonoBehaviour<BusinessApi>.Instance.PurchaseProduct(SingletonMonoBehaviour<BusinessApi>.Instance.pid_zhencha);
		}
		else if (UIButton.current == this.goodsHealth)
		{
			SingletonMonoBehaviour<BusinessApi>.Instance.PurchaseProduct(SingletonMonoBehaviour<BusinessApi>.Instance.pid_yiliao);
		}
		else if (UIButton.current == this.goodsRPG)
		{
			SingletonMonoBehaviour<BusinessApi>.Instance.PurchaseProduct(SingletonMonoBehaviour<BusinessApi>.Instance.pid_huojiantong);
		}
		else if (UIButton.current == this.goodsDiamond)
		{
			SingletonMonoBehaviour<BusinessApi>.Instance.PurchaseProduct(SingletonMonoBehaviour<BusinessApi>.Instance.pid_baoshi);
		}
		else if (UIButton.current == this.goodsChaozi)
		{
			SingletonMonoBehaviour<BusinessApi>.Instance.PurchaseProduct(SingletonMonoBehaviour<BusinessApi>.Instance.pid_chaozi);
		}
		else if (UIButton.current == this.goodsTuhaojin)
		{
			SingletonMonoBehaviour<BusinessApi>.Instance.PurchaseProduct(SingletonMonoBehaviour<BusinessApi>.Instance.pid_tuhao);
		}
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select, false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
	}
}
