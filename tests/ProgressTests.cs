/*
 * Checks player progress in a freshly booted game whose save folder is kept in a field, so a test
 * can Restart from it and read back what was saved. Other tests cover energy spending and timed
 * regeneration, ability upgrades driven by taps, and that an unpaid purchase or video grants
 * nothing.
 */
using System;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class ProgressTests
{
	readonly string folder;

	public ProgressTests()
	{
		folder = TestGame.Boot();
	}

	[Fact]
	public void EnergyIsSpentAndRegeneratesOnePointPerIntervalUpToTheCap()
	{
		PlayerData data = PlayerData.Instance;
		int full = EnergyManage.maxEnergy;
		Assert.Equal(full, data.GetCurrentEnergy());

		Assert.True(EnergyManage.ReduceEnergy(5));
		Assert.Equal(full - 5, data.GetCurrentEnergy());

		// Whole seconds from DateTime's tick origin, the unit the last-add-energy time is stored
		// in.
		long now = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
		// 61 s ago earns exactly one point. A second check right away adds none, since the add
		// time has moved forward.
		data.SetLastAddEnergySec(now - 61);
		EnergyManage.CheckEnergy();
		Assert.Equal(full - 4, data.GetCurrentEnergy());
		EnergyManage.CheckEnergy();
		Assert.Equal(full - 4, data.GetCurrentEnergy());

		data.SetCurrentEnergy(full - 2);
		// With 2 missing and 300 s elapsed, GetMaxTime refills to the cap and reports 0 seconds
		// left.
		data.SetLastAddEnergySec(now - 300);
		Assert.Equal(0, EnergyManage.GetMaxTime());
		Assert.Equal(full, data.GetCurrentEnergy());

		data.SetCurrentEnergy(full);
		// At the cap, elapsed time adds nothing.
		data.SetLastAddEnergySec(now - 600);
		EnergyManage.CheckEnergy();
		Assert.Equal(full, data.GetCurrentEnergy());
	}

	[Fact]
	public void CurrenciesToolsAndWeaponsSurviveARestart()
	{
		PlayerData data = PlayerData.Instance;
		int diamonds = data.GetCurrency(Enums.eCurrency.Hard);
		int grenades = data.GetToolCurrency(Enums.eTool.ToolTelephoto);
		data.AddCurrency(Enums.eCurrency.Hard, 250, PlayerData.eCurrencyFrom.Gifting);
		data.AddToolCurrency(Enums.eTool.ToolTelephoto, 2);
		data.WeaponInventory.AddItem("QuinnOsprey");
		data.WeaponInventory.SetUpgradeForItem("QuinnOsprey", RangedWeaponConfig.eUpgradeType.Barrel, 2);

		// Reboots from the same folder; PlayerData.Instance must be fetched again afterwards.
		TestGame.Restart(folder);
		data = PlayerData.Instance;
		Assert.Equal(diamonds + 250, data.GetCurrency(Enums.eCurrency.Hard));
		Assert.Equal(grenades + 2, data.GetToolCurrency(Enums.eTool.ToolTelephoto));
		Assert.True(data.WeaponInventory.HasItem("QuinnOsprey"));
		Assert.Equal(2, data.WeaponInventory.GetUpgradeForItem("QuinnOsprey", RangedWeaponConfig.eUpgradeType.Barrel));
	}

	[Fact]
	public void AnAbilityUpgradeSpendsDiamondsAndIsRefusedWhenTheyAreShort()
	{
		PlayerData data = PlayerData.Instance;
		Assert.True(Engine.Tap("UI Root/TopMenu/TopBack/LevelPane"));
		Engine.Run(0.3f);
		string page = "UI Root/TopMenu/UIRootContainer/PlayerUpGradePage/PlayerUpGrade/";
		Assert.True(Engine.Tap(page + "Sway"));
		int cost = PlayerUpGradeManager.GetDiamond(PlayerUpGradeManager.Type.Sway, 1);
		// Adds the difference so diamonds equal exactly the cost of Sway level 1. The first
		// LevelUp leaves 0, and the second is refused and opens BuyDiamondPage.
		data.AddCurrency(Enums.eCurrency.Hard, cost - data.HardCurrency, PlayerData.eCurrencyFrom.Gifting);

		Assert.True(Engine.Tap(page + "Info/Show/LevelUp"));
		Assert.Equal(1, data.GetPlayerPartLevel(PlayerUpGradeManager.Type.Sway));
		Assert.Equal(0, data.HardCurrency);

		Engine.Tap(page + "Info/Show/LevelUp");
		Assert.Equal(1, data.GetPlayerPartLevel(PlayerUpGradeManager.Type.Sway));
		Assert.Equal(0, data.HardCurrency);
		Assert.NotNull(GameObject.Find("BuyDiamondPage(Clone)"));
	}

	[Fact]
	public void AnAbilityAtLevelTenIsNotRaisedWhenLevelUpIsPressedAsThePageOpens()
	{
		PlayerData data = PlayerData.Instance;
		data.SetPlayerPartLevel(PlayerUpGradeManager.Type.Diamond, 10);
		int diamonds = data.HardCurrency;
		Assert.True(Engine.Tap("UI Root/TopMenu/TopBack/LevelPane"));
		Engine.Run(0.05f);
		// Clears errors raised while the page opens, so only the LevelUp tap's errors are checked.
		Engine.Errors.Clear();

		Assert.True(Engine.Tap("UI Root/TopMenu/UIRootContainer/PlayerUpGradePage/PlayerUpGrade/Info/Show/LevelUp"));
		Assert.Equal(10, data.GetPlayerPartLevel(PlayerUpGradeManager.Type.Diamond));
		Assert.Equal(diamonds, data.HardCurrency);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnUnpaidPurchaseOrVideoGrantsNothing()
	{
		PlayerData data = PlayerData.Instance;
		int diamonds = data.HardCurrency;

		BuyDiamondPage.Creat(BuyDiamondPage.PageType.Buy2);
		// The Buy tap alone, with no payment completed, leaves diamonds unchanged; so does showing
		// a diamond video for 0.2 s.
		Assert.True(Engine.Tap("UI Root/BuyDiamondPage(Clone)/Buy"));
		Assert.Equal(diamonds, data.HardCurrency);

		VideoAD.Instance.giftType = VideoAD.GiftType.Diamond;
		VideoAD.Instance.Show();
		Engine.Run(0.2f);
		Assert.Equal(diamonds, data.HardCurrency);
	}
}
