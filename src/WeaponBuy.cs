/*
 * Drives the weapon purchase panel inside BuyPage. The static creat opens the BuyPage prefab and
 * fills the panel with the weapon's localized name, icon and price. It also stores the config and
 * the optional WeaponPage and GameWeaponShop to notify. BuyButton then charges diamonds or coins,
 * adds the weapon to the inventory and closes the page, or sends the player to a top-up page when
 * funds fall short.
 */
using UnityEngine;


public class WeaponBuy : MonoBehaviour {
	public BuyPage buyPage;
	public UISprite weaponMark;
	public UILabel weaponName;
	public UILabel weaponCost;
	public UISprite costMark;
	public int cost;
	public RangedWeaponConfig weaponConfig;
	public WeaponPage weaponPage;
	public GameWeaponShop weaponShop;

	public void BuyButton () {
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
		// During the sniper tutorial, a purchase also advances the tutorial to its next step.
		if(SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.TeachSniperBegin){
			GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachSniper.NextButton();
		}

		// GetWeaponCostIsHard decides the currency checked here and the one charged below; creat
		// also used it to pick the displayed price.
		if(GetWeaponData.GetWeaponCostIsHard(weaponConfig.Name)){
			if(PlayerData.Instance.GetCurrency(Enums.eCurrency.Hard) < cost){
				GameObject.Destroy(buyPage.gameObject);
				BuyDiamondPage.Creat(BuyDiamondPage.PageType.Buy29);
				return;
			}
		}else{
			if(PlayerData.Instance.GetCurrency(Enums.eCurrency.Soft) < cost){
				GameObject.Destroy(buyPage.gameObject);
				// The coin page receives the shortfall, so a cost of 500 with 320 coins asks for
				// 180.
				BuyPage.initPage(BuyPage.PageType.Coin,cost - PlayerData.Instance.GetCurrency(Enums.eCurrency.Soft));
				return;
			}
		}

		if(GetWeaponData.GetWeaponCostIsHard(weaponConfig.Name)){
			// A negative amount deducts the price.
			PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard,-cost,PlayerData.eCurrencyFrom.ClubHunt);
		}else{
			PlayerData.Instance.AddCurrency(Enums.eCurrency.Soft,-cost,PlayerData.eCurrencyFrom.ClubHunt);
		}
		PlayerData.Instance.WeaponInventory.AddItem(weaponConfig.Name);
		Umeng.Analytics.Event("BuyWeapon",weaponConfig.DisplayName);
		if(weaponPage){
			weaponPage.BuyWeapon(weaponConfig.Name);
		}
		if(weaponShop){
			weaponShop.ResetList();
			// When bought from the shop, the list is refreshed before ChangeWeaponPage opens for
			// the new weapon.
			ChangeWeaponPage.Creat(weaponConfig.Name,weaponShop);
		}
		GameObject.Destroy(buyPage.gameObject);
	}

	public static void creat(RangedWeaponConfig weaponConfig, WeaponPage weaponPage = null,GameWeaponShop weaponShop = null){
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_next);
		GameObject gamaObj = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/BuyPage", typeof(GameObject));
		GameObject meun = NGUITools.AddChild(SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, gamaObj);
		BuyPage buyPage = meun.GetComponent<BuyPage>();
		buyPage.weaponBuyPage.gameObject.SetActive(true);
		buyPage.ptype = BuyPage.PageType.WeaponBuy;
		buyPage.weaponBuyPage.weaponName.text = Localization.Get(weaponConfig.DisplayName);
		buyPage.weaponBuyPage.weaponMark.spriteName = weaponConfig.Name;
		// A hard cost uses HardCurrencyCost with the GiftGet5 icon, and a soft cost uses
		// SoftCurrencyCost with the GiftGet6 icon.
		if(GetWeaponData.GetWeaponCostIsHard(weaponConfig.Name)){
			buyPage.weaponBuyPage.cost = weaponConfig.HardCurrencyCost;
			buyPage.weaponBuyPage.costMark.spriteName = "GiftGet5";
		}else{
			buyPage.weaponBuyPage.cost = weaponConfig.SoftCurrencyCost;
			buyPage.weaponBuyPage.costMark.spriteName = "GiftGet6";
		}
		buyPage.weaponBuyPage.weaponCost.text = ""+buyPage.weaponBuyPage.cost;
		buyPage.weaponBuyPage.weaponConfig = weaponConfig;
		buyPage.weaponBuyPage.weaponPage = weaponPage;
		buyPage.weaponBuyPage.weaponShop = weaponShop;
	}
}
