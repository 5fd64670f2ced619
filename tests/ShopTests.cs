/*
 * Drives the weapon shop, upgrade screen and gun room through path strings under the UI root, most
 * tests booting a fresh game to the menu first. Tap asserts that something was hit and then runs
 * 0.2 s. Tests cover buying with diamonds or coins, equipping to slots, part upgrades and their
 * limits, and a recommendation's route into the upgrade screen. The last test checks part
 * deliveries written and read back through a temporary data folder.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class ShopTests
{
	const string Container = "UI Root/TopMenu/UIRootContainer/";
	/// <summary>
	/// Grid entries are named by weapon id.
	/// </summary>
	const string Grid = Container + "GameShop/WeaponShop/View/Grid/";
	const string Upgrade = Container + "WeaponUpgrade/";

	public ShopTests()
	{
		Engine.Reset();
	}

	static void Tap(string path)
	{
		Assert.True(Engine.Tap(path), "nothing to tap at " + path);
		Engine.Run(0.2f);
	}

	static PlayerData OpenWeaponShop()
	{
		TestGame.BootToMenu();
		Tap(Container + "MainMenu/WeaponShop");
		Engine.Run(0.3f);
		return PlayerData.Instance;
	}

	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void BuyingWithEnoughDiamondsTakesThemAndAddsTheWeapon()
	{
		PlayerData data = OpenWeaponShop();
		int diamonds = data.HardCurrency;
		// The shop lists 200 diamonds; buying spends that, closes the buy page and opens the
		// change-weapon page for the new weapon.
		Assert.Equal("200", Label(Grid + "Archer LMG-6E2/Info/Money"));

		Tap(Grid + "Archer LMG-6E2/Button");
		Tap("UI Root/BuyPage(Clone)/WeaponBuy/Buy");

		Assert.True(data.WeaponInventory.HasItem("Archer LMG-6E2"));
		Assert.Equal(diamonds - 200, data.HardCurrency);
		Assert.Null(GameObject.Find("UI Root/BuyPage(Clone)"));
		Assert.Equal("Archer LMG-6E2", Label("UI Root/ChangeWeaponPage(Clone)/Select/Name"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BuyingWithoutEnoughCoinsSpendsNothingAndOffersTheShortfall()
	{
		PlayerData data = OpenWeaponShop();

		// With the starting coins, this weapon is unaffordable. The buy page drops its WeaponBuy
		// section and offers 1000 coins instead.
		Tap(Grid + "westinwarfighter/Button");
		Tap("UI Root/BuyPage(Clone)/WeaponBuy/Buy");

		Assert.False(data.WeaponInventory.HasItem("westinwarfighter"));
		Assert.Equal(PlayerData.StartSoftCurrency, data.SoftCurrency);
		Assert.Equal("1000", Label("UI Root/BuyPage(Clone)/Coin/Coin"));
		Assert.Null(GameObject.Find("UI Root/BuyPage(Clone)/WeaponBuy"));
	}

	[Fact]
	public void AFreeWeaponListedAfterADiamondWeaponStaysInTheShop()
	{
		TestGame.BootToMenu();
		// The cost is set before the shop opens, so the grid is built with Cobra AR free; both
		// weapons must still be listed.
		SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig("Cobra AR").SoftCurrencyCost = 0;
		Tap(Container + "MainMenu/WeaponShop");
		Engine.Run(0.3f);

		Assert.NotNull(GameObject.Find(Grid + "Cobra AR"));
		Assert.NotNull(GameObject.Find(Grid + "ZedlerBlitzkrieg"));
	}

	[Fact]
	public void AnOwnedWeaponIsEquippedToTheChosenSlotAndShownInTheWeaponRoom()
	{
		PlayerData data = OpenWeaponShop();
		Tap(Grid + "Cobra AR/Button");
		Tap("UI Root/BuyPage(Clone)/WeaponBuy/Buy");
		Tap("UI Root/ChangeWeaponPage(Clone)/Secondary");
		Assert.Equal("Cobra AR", data.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary));
		Assert.Equal("副手", Label(Grid + "Cobra AR/Equip"));

		Tap(Grid + "grantham500/EquipButton");
		Tap("UI Root/ChangeWeaponPage(Clone)/Primary");
		Assert.Equal("grantham500", data.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));

		// Hides the shop and shows the weapon page, whose labels show display names rather than
		// ids.
		TopMenu.Instance.MainMenu.gameShop.gameObject.SetActive(false);
		TopMenu.Instance.weaponPage.gameObject.SetActive(true);
		Engine.Run(0.2f);
		Assert.Equal("Grantham 500", Label(Container + "WeaponPage/Primary/Name"));
		Assert.Equal("Cobra AR", Label(Container + "WeaponPage/Secondary/Name"));
		Assert.Empty(Engine.Errors);
	}

	static int BarrelStage(PlayerData data)
	{
		return data.WeaponInventory.GetUpgradeForItem("grantham500", RangedWeaponConfig.eUpgradeType.Barrel);
	}

	static void OpenBarrelUpgrade()
	{
		Tap(Grid + "grantham500/Button");
		Tap(Upgrade + "Attributes/Barrel");
	}

	[Fact]
	public void AnUpgradeSpendsCoinsAndRaisesThePartsLevel()
	{
		PlayerData data = OpenWeaponShop();
		OpenBarrelUpgrade();
		int stage = BarrelStage(data);
		string value = Label(Upgrade + "Attributes/Barrel/Value");
		// The price is read from the SC button; 2.5 s lets the upgrade finish before coins, stage
		// and value label are checked.
		int price = int.Parse(Label(Upgrade + "ButtonPane/SC/Num"));

		Tap(Upgrade + "ButtonPane/SC");
		Engine.Run(2.5f);

		Assert.Equal(PlayerData.StartSoftCurrency - price, data.SoftCurrency);
		Assert.Equal(stage + 1, BarrelStage(data));
		Assert.NotEqual(value, Label(Upgrade + "Attributes/Barrel/Value"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APartAtItsTopLevelCannotBeUpgraded()
	{
		PlayerData data = OpenWeaponShop();
		// Stage 2 is the top: the Max object shows and SC cannot be tapped.
		data.WeaponInventory.SetUpgradeForItem("grantham500", RangedWeaponConfig.eUpgradeType.Barrel, 2);
		OpenBarrelUpgrade();

		Assert.NotNull(GameObject.Find(Upgrade + "ButtonPane/Max"));
		Assert.False(Engine.Tap(Upgrade + "ButtonPane/SC"));
		Assert.Equal(PlayerData.StartSoftCurrency, data.SoftCurrency);
		Assert.Equal(2, BarrelStage(data));
	}

	[Fact]
	public void AnUpgradeOverALowerFittedStageFitsThePaidStageAndKeepsTheOwnedOnes()
	{
		PlayerData data = OpenWeaponShop();
		// After the paid upgrade, the fitted stage reads 0 and the owned maximum stays 1.
		data.WeaponInventory.SetMaxUpgradeStageOwnedForItem("grantham500", RangedWeaponConfig.eUpgradeType.Barrel, 1);
		OpenBarrelUpgrade();

		Tap(Upgrade + "ButtonPane/SC");
		Engine.Run(2.5f);

		Assert.Equal(0, BarrelStage(data));
		Assert.Equal(1, data.WeaponInventory.GetMaxUpgradeStageOwnedForItem("grantham500", RangedWeaponConfig.eUpgradeType.Barrel));
	}

	[Fact]
	public void AnUnaffordableUpgradeSpendsNothingAndOffersCoins()
	{
		PlayerData data = OpenWeaponShop();
		// Adds the difference so coins equal exactly 100.
		data.AddCurrency(Enums.eCurrency.Soft, 100 - data.SoftCurrency, PlayerData.eCurrencyFrom.Count);
		OpenBarrelUpgrade();
		int stage = BarrelStage(data);

		Tap(Upgrade + "ButtonPane/SC");

		Assert.Equal(100, data.SoftCurrency);
		Assert.Equal(stage, BarrelStage(data));
		Assert.NotNull(GameObject.Find("UI Root/BuyPage(Clone)/Coin"));
	}

	[Fact]
	public void AMissionsRecommendationOpensTheUpgradeScreenOnThePartItAsksFor()
	{
		TestGame.BootToMenu();
		Tap(Container + "MainMenu/Mission");
		// Starting a mission opens the recommendation panel; its Upgrade button opens the shop
		// container on the required part.
		Tap(Container + "MissionPanel/Btn_StartMission");
		Tap("UI Root/RecommandWeaponUpgradePanel/Bg/Upgrade");
		Engine.Run(1f);

		Assert.Equal("子弹", Label("UI Root/ShopContainer/UI/UpgradeUI/Required/Panel/Part"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWeaponBoughtInTheGunRoomFillsAnEmptyBackupBesideAPrimaryOfTheOtherKind()
	{
		TestGame.BootToMenu();
		Tap(Container + "MainMenu/Mission");
		Tap(Container + "MissionPanel/Btn_StartMission");
		Tap("UI Root/RecommandWeaponUpgradePanel/Bg/Upgrade");
		Engine.Run(1f);
		// Empties the secondary slot; a coin purchase in the Saw category must fill it and leave
		// the starting primary in place.
		PlayerData.Instance.SetWeaponForSlot("", PlayerData.eWeaponSlot.Secondary);
		Tap("UI Root/ShopContainer/UI/UpgradeUI/Weapons");
		Tap("UI Root/ShopContainer/UI/SelectWeaponUI/Types/Saw");

		Tap("UI Root/ShopContainer/UI/SelectWeaponUI/Operation/BuyWithSC");

		Assert.Equal("1_Archer LMG-6E1", PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary));
		Assert.Equal(PlayerData.StartPrimaryWeapon, PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DeliveriesAreSavedAndReadBack()
	{
		// The delivery table is stored under a new temporary directory, and a second manager reads
		// it back from there.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		DeliveryManager saved = new DeliveryManager();
		saved.InitDataTable();
		saved.AddDelivery("grantham500", "Sight", DateTime.Now.AddHours(-1), 600, PartDeliveryData.ePartDeliveryType.WaitToEquit);
		saved.AddDelivery("grantham500", "Barrel", DateTime.Now, 600);
		saved.SaveDeliveryData();

		DeliveryManager read = new DeliveryManager();
		read.InitDataTable();

		// Sight started an hour ago with a 600 s wait, so it has arrived. Barrel started now, so
		// 590–600 s remain.
		Assert.True(read.CheckArrived());
		Assert.Single(read.ArrivedPartList);
		Assert.Equal("Sight", read.ArrivedPartList[0].PartName);
		double left = read.GetArriveTimeSpan("grantham500", "Barrel", DateTime.Now).TotalSeconds;
		Assert.InRange(left, 590, 600);
	}
}
