/*
 * Checks the game's configuration tables and the lookups built on them. The constructor boots the
 * game, and xUnit makes a new instance for each test, so every test starts from a fresh boot. All
 * data is read through the ConfigDataManager and Main singletons that the boot fills. The tests
 * cover combined weapon data, upgrade-stage bounds, the spread of weapons, regions and missions,
 * mission star and recommendation fields, medal texts and ability lookups by level.
 */
using System.Collections.Generic;
using UnityEngine;
using Weapon;
using Xunit;

public class DataTests
{
	public DataTests()
	{
		TestGame.Boot();
	}

	[Fact]
	public void AWeaponsCombinedDataIsItsBaseWithTheStockPartsAndTheFittedUpgrades()
	{
		RangedWeaponConfigTable table = ConfigDataManager.Instance.GetRangedWeaponConfigTable("grantham500");

		// Before any upgrade, the combined base gives 30 damage and 4 sight power; each upgrade is
		// then folded into this copy, one call at a time.
		RangedWeaponConfig combined = table.CalcCombinedBaseData();
		Assert.Equal(30f, combined.Damage);
		Assert.Equal(4f, combined.SightMaxPower);

		// GetUpgrade takes a zero-based stage, so these are the third sight stage, the second
		// stock stage and the first ammo stage.
		combined.Combine(table.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Sight).GetUpgrade(2));
		combined.Combine(table.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Stock).GetUpgrade(1));
		combined.Combine(table.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Ammo).GetUpgrade(0));
		// Traced over the three upgrades: sight power goes from 4 to 10, damage from 30 to 36, and
		// sway from the base 0.3 down to 0.24. The last argument of the float asserts is a
		// precision in decimal places.
		Assert.Equal(10f, combined.SightMaxPower);
		Assert.Equal(0.24f, combined.Sway, 4);
		Assert.Equal(2.3f, combined.ReloadMagazine, 4);
		Assert.Equal(36f, combined.Damage);

		// The table's own data is untouched; each call gives a fresh copy.
		Assert.Equal(0.3f, table.GetBaseConfigData().Sway, 4);
		Assert.Equal(0.3f, table.CalcCombinedBaseData().Sway, 4);
	}

	[Fact]
	public void AnUpgradeSetRunsFromStageZeroToItsMaxAndTheStockPartIsApart()
	{
		RangedWeaponConfigTable table = ConfigDataManager.Instance.GetRangedWeaponConfigTable("Cobra AR");
		RangedWeaponUpgradeSet sights = table.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Sight);

		// Three stages give 2 as the highest stage. GetUpgrade returns null, rather than throwing,
		// for -1 and 3, just outside 0..2.
		Assert.Equal(3, sights.NumUpgrades);
		Assert.Equal(2, sights.MaxUpgradeStagePossible);
		Assert.Null(sights.GetUpgrade(-1));
		Assert.Null(sights.GetUpgrade(3));
		Assert.Equal("Sight3", sights.GetUpgrade(2).AssetKey);
		// The base part is kept apart from the set, with its own asset key.
		Assert.Equal("SightBasic", table.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Sight).AssetKey);
		// Both a type this weapon has no set for and the None type give null.
		Assert.Null(table.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Infrared));
		Assert.Null(table.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.None));
	}

	[Fact]
	public void TheTablesHoldWeaponsOfEachTypeAndTwoRegionsOfMissionsInBothModes()
	{
		ConfigDataManager data = ConfigDataManager.Instance;
		List<string> weapons = data.RangedWeaponNames;
		// Each of the four listed types needs at least two weapons; the type's name is the failure
		// message.
		foreach (RangedWeaponConfig.eWeaponType type in new[] { RangedWeaponConfig.eWeaponType.Rifle, RangedWeaponConfig.eWeaponType.AssaultRifle, RangedWeaponConfig.eWeaponType.Shotgun, RangedWeaponConfig.eWeaponType.Saw })
		{
			Assert.True(weapons.FindAll(n => data.GetRangedWeaponConfig(n).WeaponType == type).Count >= 2, type.ToString());
		}
		foreach (string weapon in weapons)
		{
			// Every weapon's asset key must resolve to asset data.
			Assert.NotNull(data.GetWeaponAssetData(data.GetRangedWeaponConfig(weapon).AssetKey));
		}
		// A null name and an unknown name both give null instead of throwing.
		Assert.Null(data.GetRangedWeaponConfig(null));
		Assert.Null(data.GetRangedWeaponConfigTable("no such gun"));

		Assert.Equal(2, data.RegionNames.Count);
		foreach (string region in data.RegionNames)
		{
			// Missions are grouped by loading every mission row and keeping those whose region
			// name matches. Each region needs three or more missions in each mode.
			List<MissionData> missions = data.MissionNames.ConvertAll(n => data.GetMissionData(n)).FindAll(m => m.RegionName == region);
			Assert.True(missions.FindAll(m => m.Mode == MissionData.eMode.Easy).Count >= 3, region);
			Assert.True(missions.FindAll(m => m.Mode == MissionData.eMode.Hard).Count >= 3, region);
		}
		// A Main mission is also a Level one.
		MissionData.eCategory main = data.GetMissionData("mis_tencent3").Category;
		Assert.Equal(MissionData.eCategory.Main, main);
		// Category works as flags: masking Main with Level leaves exactly Level, so Main's bits
		// include Level's.
		Assert.Equal(MissionData.eCategory.Level, main & MissionData.eCategory.Level);
	}

	[Fact]
	public void AMissionsStarsAndRecommendationsComeFromItsRow()
	{
		MissionData mission = ConfigDataManager.Instance.GetMissionData("mis_tencent3");
		Assert.Equal(MissionData.eMode.Easy, mission.Mode);
		Assert.Equal(3, ConfigDataManager.Instance.PlayerConstants.MissionStarCount);

		// The star view is assembled by hand with its sprite and label, because Init writes its
		// text into Label.
		MissionStarView view = new GameObject("Star").AddComponent<MissionStarView>();
		view.Star = view.gameObject.AddComponent<UISprite>();
		view.Label = new GameObject("Label").AddComponent<UILabel>();
		view.Init(mission.Star2Type, mission.Star2Value, true);
		Assert.Equal("爆头击杀2个敌人", view.Label.text);
		Assert.Equal(MissionData.eStarGiftType.Diamond, mission.Star2GiftType);

		// Recommendation slot 1 is a rifle max-zoom requirement with a qualifying value of 6. The
		// static helpers map that type to the MaxZoom statistic and the Rifle weapon type.
		Assert.Equal(MissionData.eRecommendationType.Rifle_MaxZoom, mission.GetRecommendationType(1));
		Assert.Equal(MissionData.eRecommendationPriority.Requirement, mission.GetRecommendationPriority(1));
		Assert.Equal(6f, mission.GetRecommendationQualify(1));
		Assert.Equal(MissionData.eRecommendationStatisticType.MaxZoom, MissionData.GetRecommendationStatisticType(mission.GetRecommendationType(1)));
		Assert.Equal(RangedWeaponConfig.eWeaponType.Rifle, MissionData.GetRecommendationWeaponType(mission.GetRecommendationType(1)));
		// Slot 2 is empty, and the None type maps to the Null statistic type.
		Assert.Equal(MissionData.eRecommendationType.None, mission.GetRecommendationType(2));
		Assert.Equal(MissionData.eRecommendationStatisticType.Null, MissionData.GetRecommendationStatisticType(MissionData.eRecommendationType.None));

		// The first unlock names the next mission, and that mission lists this one as its only
		// prerequisite, so the link holds from both sides.
		UnlockData unlock = ConfigDataManager.Instance.GetUnlockData(mission.Unlocks[0]);
		Assert.Equal("mis_fc2_01", unlock.Mission);
		Assert.Equal(new[] { "mis_tencent3" }, ConfigDataManager.Instance.GetMissionData("mis_fc2_01").Prereqs);
	}

	[Fact]
	public void TheMedalsDescribeTheirGoals()
	{
		List<MadelDataManager.MadelDataUnit> medals = Main.Instance.MadelDataManager.madelDataUnit;
		Assert.Equal("累计击杀5个已警觉的敌人", medals.Find(m => m.kind == 3).describe);
		// A medal with no goal text has an empty string, not null.
		Assert.Equal(string.Empty, medals.Find(m => m.kind == 2).describe);
	}

	[Fact]
	public void AbilityLookupsGoByLevelAndClampAtTen()
	{
		// At level 3, the Sway ability costs 30 diamonds.
		Assert.Equal(30, PlayerUpGradeManager.GetDiamond(PlayerUpGradeManager.Type.Sway, 3));
		// Level 12 lies past ten, and the expected text is still +40%.
		Assert.Equal("Damage +40%", PlayerUpGradeManager.GetDescribe(PlayerUpGradeManager.Type.Damage, 12));
		Assert.Equal(0f, PlayerUpGradeManager.GetPartAdd(PlayerUpGradeManager.Type.Energy, 0));
		Assert.Equal(0.15f, PlayerUpGradeManager.GetPartAdd(PlayerUpGradeManager.Type.Magazine, 3), 4);
		// The SightPower part level is already 1 at ability level 0 and reaches 3 at level 4.
		Assert.Equal(1, PlayerUpGradeManager.GetPartLevel(PlayerUpGradeManager.Type.SightPower, 0));
		Assert.Equal(3, PlayerUpGradeManager.GetPartLevel(PlayerUpGradeManager.Type.SightPower, 4));
	}
}
