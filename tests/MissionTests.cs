/*
 * Drives the mission flow through a booted game. The constructor ends teaching, and each test then
 * reaches panels by tapping objects through Engine.Tap paths built from the transform hierarchy,
 * checking player data and widgets afterwards. Finish skips real play: it sets the current
 * mission, starts it, writes the results straight into MissionResults and then finishes it. That
 * lets tests check rewards, stars, replay, level-up and region-over pages. After each action the
 * helpers run the engine for a fixed time, so UI changes have settled before the asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class MissionTests
{
	public MissionTests()
	{
		// Boots into a fresh save folder, so every test starts from the starting currencies,
		// energy and stars.
		TestGame.BootToMenu();
		// Marks the teach flow as ended before the menu runs its first half second.
		Main.Instance.TeachManager.State = TeachManager.TeachState.End;
		Engine.Run(0.5f);
	}

	static PlayerData Data
	{
		// Read through Main on every use, so it follows whichever PlayerData the current boot
		// made.
		get { return Main.Instance.PlayerData; }
	}

	/// <summary>The object's path for Engine.Tap, with "[i]" where same-named siblings come before it.</summary>
	static string PathOf(Transform t)
	{
		// A root object's path is just its name.
		if (t.parent == null)
		{
			return t.name;
		}
		// Counts only active siblings with the same name that come before t. With children A, A
		// (inactive), A, the third child gets index 1 and the path Parent/A[1].
		int index = 0;
		foreach (Transform sibling in t.parent)
		{
			if (sibling == t)
			{
				break;
			}
			if (sibling.name == t.name && sibling.gameObject.activeSelf)
			{
				index++;
			}
		}
		// Recurses up to the root. Index 0 adds no suffix, so the first of several same-named
		// siblings is addressed without brackets.
		return PathOf(t.parent) + "/" + t.name + (index > 0 ? "[" + index + "]" : "");
	}

	static void Tap(Component c)
	{
		// Fails the test when nothing is found at the path, then runs 0.1 s so the tap's handlers
		// take effect.
		Assert.True(Engine.Tap(PathOf(c.transform)));
		Engine.Run(0.1f);
	}

	static MissionPanel OpenMissions()
	{
		// Tap has already run 0.1 s; the further 0.5 s lets the panel finish opening.
		Tap(TopMenu.Instance.MainMenu.btnMission);
		Engine.Run(0.5f);
		return TopMenu.Instance.missionPanel;
	}

	static MissionView Cell(MissionPanel panel, int index)
	{
		// The index is the cell's position among the grid's children, 0 being the first mission of
		// the shown region.
		return panel.scrollView.selectRegionView.grid.GetChild(index).GetComponent<MissionView>();
	}

	/// <summary>Plays the mission to its end: a success unless failReason is given.</summary>
	static OverMenu Finish(string mission, int headShots, MissionResults.ReasonType failReason = MissionResults.ReasonType.None)
	{
		// The head shots and fail reason are written between StartMission and FinishMission, so
		// FinishMission judges the run from them; None gives a win.
		MissionManager manager = Main.Instance.MissionManager;
		manager.CurrentMission = mission;
		manager.StartMission();
		manager.MissionResults.NumHeadShotKills = headShots;
		manager.MissionResults.FailReason = failReason;
		Engine.Run(1f);
		OverMenu menu = manager.FinishMission();
		Engine.Run(0.1f);
		return menu;
	}

	[Fact]
	public void AMissionStaysLockedUntilItsPrerequisiteHasTheStarsItsUnlockAsks()
	{
		// With no stars on the first mission, the second mission's one-star requirement is unmet.
		Data.SetMissionStar("mis_tencent1", new List<bool> { false, false, false });
		int energy = Data.GetCurrentEnergy();
		MissionPanel panel = OpenMissions();

		MissionView second = Cell(panel, 1);
		// The second cell shows the lock sprite and a single requirement badge reading 1; the
		// second badge stays hidden.
		Assert.Equal("锁住", second.bg.spriteName);
		Assert.True(second.unlockBg1.gameObject.activeSelf);
		Assert.Equal("1", second.unlockLbl1.text);
		Assert.False(second.unlockBg2.gameObject.activeSelf);

		// Selecting the locked cell and pressing go shows the lock tip and leaves energy
		// untouched.
		Tap(second);
		Tap(panel.goHuntButton);
		Assert.True(panel.lockSprite.gameObject.activeSelf);
		Assert.Equal("关卡需1星解锁，请到前面未获得3星的关卡继续战斗", panel.lockLabel.text);
		Assert.Equal(energy, Data.GetCurrentEnergy());

		// Tapping Easy after granting one star refreshes the grid. Cell 1 shows its own sprite,
		// cell 0 lights one star, and progress reads 1 of 9, which is three missions at three
		// stars each.
		Data.SetMissionStar("mis_tencent1", new List<bool> { true, false, false });
		Tap(panel.btnEasy);
		Assert.Equal("mis_tencent2", Cell(panel, 1).bg.spriteName);
		Assert.True(Cell(panel, 0).stars[0].enabled);
		Assert.False(Cell(panel, 0).stars[1].enabled);
		Assert.Equal("1/9", panel.scrollView.selectRegionView.progressStarLabel.text);
	}

	[Fact]
	public void PagingToTheSecondRegionShowsItsLockUntilTheFirstIsOver()
	{
		MissionPanel panel = OpenMissions();

		// Region index 1 is still locked, so paging to it shows the lock tip with its chapter
		// title; paging back hides the tip.
		Tap(panel.missionNextBtn);
		Assert.Equal(1, panel.scrollView.CurrentMapIdx);
		Assert.True(panel.containerLockTip.gameObject.activeSelf);
		Assert.Equal("第2章", panel.containerLockTip.lblTitle.text);

		Tap(panel.missionPrevBtn);
		Assert.Equal(0, panel.scrollView.CurrentMapIdx);
		Assert.False(panel.containerLockTip.gameObject.activeSelf);
	}

	[Fact]
	public void WithTheFirstRegionHiddenTheOnlyPageShowsTheSecondRegionsLock()
	{
		// With the first region hidden, the panel opens directly on the second region.
		Main.Instance.MissionManager.RegionDict["tencent"].Data.isHidden = true;
		MissionPanel panel = OpenMissions();

		Assert.Equal("Frontier", panel.scrollView.selectRegionView.regionNameLabel.text);
		Assert.True(panel.containerLockTip.gameObject.activeSelf);
		Assert.Equal("第2章", panel.containerLockTip.lblTitle.text);
	}

	[Fact]
	public void TheTipsChangeButtonEquipsTheSelectedRecommendationsTypeOnlyWhenOneIsOwned()
	{
		MissionDescriptionView view = OpenMissions().scrollView.selectRegionView.missionDescriptionView;
		// Init fills the recommendation views from mis_fc2_01; tapping the first one reveals the
		// change button.
		view.Init(ConfigDataManager.Instance.GetMissionData("mis_fc2_01"));
		Tap(view.recommandView1);
		Assert.True(view.btnTipChange.gameObject.activeSelf);

		// While no weapon of the recommended type is owned, the primary stays R4HCRifle and no
		// error is logged.
		Tap(view.btnTipChange);
		Assert.Equal("R4HCRifle", Data.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));
		Assert.Empty(Engine.Errors);

		// Once a matching weapon is owned, the same tap equips it as primary.
		Data.WeaponInventory.AddItem("1_Archer LMG-6E1");
		Tap(view.btnTipChange);
		Assert.Equal("1_Archer LMG-6E1", Data.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));
	}

	[Fact]
	public void AnInfraredRecommendationIsMetByALongEnoughBattery()
	{
		MissionDescriptionView view = OpenMissions().scrollView.selectRegionView.missionDescriptionView;
		MissionData mission = ConfigDataManager.Instance.GetMissionData("mis_tencent1");
		// Overrides the first mission's recommendation to an infrared rifle with qualify value 15.
		// Infrared stage 0 gives a yellow badge, and stage 1 gives green.
		mission.RecommendationTypes = new[] { MissionData.eRecommendationType.Rifle_Infrared };
		mission.RecommendationQualifies = new[] { 15f };

		Data.WeaponInventory.SetUpgradeForItem("R4HCRifle", RangedWeaponConfig.eUpgradeType.Infrared, 0);
		view.Init(mission);
		Assert.Equal(UIRecommandView.BadgeType.Yellow, view.recommandView1.recData.badge);

		Data.WeaponInventory.SetUpgradeForItem("R4HCRifle", RangedWeaponConfig.eUpgradeType.Infrared, 1);
		view.Init(mission);
		Assert.Equal(UIRecommandView.BadgeType.Green, view.recommandView1.recData.badge);
	}

	[Fact]
	public void StartingAMissionSpendsItsEnergyAndWithTooLittleStartsNothing()
	{
		MissionPanel panel = OpenMissions();
		// 3 energy is below the cost of 5, so nothing is spent and no loading page appears; with
		// 20 energy, 5 is spent, leaving 15.
		Data.SetCurrentEnergy(3);

		panel.Start_LoadingMission();
		Assert.Equal(3, Data.GetCurrentEnergy());
		Assert.False(TopMenu.Instance.LoadingPage.activeSelf);

		Data.SetCurrentEnergy(20);
		panel.Start_LoadingMission();
		Assert.Equal(15, Data.GetCurrentEnergy());
		Assert.True(TopMenu.Instance.LoadingPage.activeSelf);
	}

	[Fact]
	public void BuyingAToolOnThePreparePageAddsFive()
	{
		PreparePage page = TopMenu.Instance.preparePage;
		// Opens the prepare page directly. Tapping Buy on the pane at index 1 adds 5
		// ToolTelephoto, and that pane's count label follows.
		page.gameObject.SetActive(true);
		Engine.Run(0.2f);
		int before = Data.GetToolCurrency(Enums.eTool.ToolTelephoto);

		Tap(page.ToolPane[1].transform.Find("Buy"));

		Assert.Equal(before + 5, Data.GetToolCurrency(Enums.eTool.ToolTelephoto));
		Assert.Equal((before + 5).ToString(), page.ToolPane[1].transform.Find("ToolCount").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AWonMissionPaysItsRewardEveryTimeAndItsStarGiftsOnlyOnce()
	{
		int coins = Data.GetCurrency(Enums.eCurrency.Soft);
		int diamonds = Data.GetCurrency(Enums.eCurrency.Hard);
		int energy = Data.GetCurrentEnergy();

		// A first win with 2 head shots pays 300 + 40 + 100 coins (40 is shown in Coin2), plus 5
		// diamonds, 5 energy and all three stars.
		OverMenu menu = Finish("mis_tencent1", 2);

		Assert.True(menu.SuccessMenu.activeSelf);
		Assert.Equal("40", menu.Coin2.text);
		Assert.Equal(coins + 300 + 40 + 100, Data.GetCurrency(Enums.eCurrency.Soft));
		Assert.Equal(diamonds + 5, Data.GetCurrency(Enums.eCurrency.Hard));
		Assert.Equal(energy + 5, Data.GetCurrentEnergy());
		Assert.Equal(new[] { true, true, true }, Data.GetMissionStar("mis_tencent1"));
		// 2.5 s later the success button and the gift menu are up. The menu is destroyed before
		// the second finish.
		Engine.Run(2.5f);
		Assert.True(menu.SuccessButton1.activeSelf);
		Assert.NotNull(GameObject.Find("GetGiftMenu(Clone)"));
		UnityEngine.Object.Destroy(menu.gameObject);

		Finish("mis_tencent1", 0);

		// The 0-head-shot repeat adds only another 300 coins; diamonds and stars stay as they
		// were.
		Assert.Equal(coins + 2 * 300 + 40 + 100, Data.GetCurrency(Enums.eCurrency.Soft));
		Assert.Equal(diamonds + 5, Data.GetCurrency(Enums.eCurrency.Hard));
		Assert.Equal(new[] { true, true, true }, Data.GetMissionStar("mis_tencent1"));
	}

	[Fact]
	public void ALostMissionShowsItsReasonAndRecordsNothing()
	{
		int coins = Data.GetCurrency(Enums.eCurrency.Soft);

		// PlayerDie makes FinishMission show the failed menu with its reason, pay no coins and
		// leave the mission not completed.
		OverMenu menu = Finish("mis_tencent1", 2, MissionResults.ReasonType.PlayerDie);

		Assert.True(menu.FailedMenu.activeSelf);
		Assert.False(menu.SuccessMenu.activeSelf);
		Assert.Equal("失败原因：玩家死亡", menu.ReasonWord.text);
		Assert.Equal(coins, Data.GetCurrency(Enums.eCurrency.Soft));
		Assert.False(Data.IsMissionCompleted("mis_tencent1"));
	}

	[Fact]
	public void ReplaySpendsTheEnergyOnceAndWithTooLittleIsRefused()
	{
		OverMenu menu = Finish("mis_tencent1", 0);
		Data.SetCurrentEnergy(2);

		// With 2 energy, Replay is refused: energy, XP and the menu are unchanged.
		Tap(menu.SuccessMenu.transform.Find("Replay"));
		Assert.Equal(2, Data.GetCurrentEnergy());
		Assert.True(menu != null);
		Assert.Equal(0, Data.Level.XP);

		Data.SetCurrentEnergy(20);
		Tap(menu.SuccessMenu.transform.Find("Replay"));
		Assert.Equal(15, Data.GetCurrentEnergy());
		Assert.Equal(50, Data.Level.XP);
		// Unity's overloaded == makes a destroyed menu compare equal to null.
		Assert.True(menu == null);
	}

	[Fact]
	public void EnoughXpShowsTheLevelUpPageAndGoingOnReplaysOnce()
	{
		// 60 XP plus 50 from the replay gives 110. Level 2 with 10 XP left means 100 XP were used
		// for the level.
		Data.Level.AddXP(60);
		OverMenu menu = Finish("mis_tencent1", 0);
		int energy = Data.GetCurrentEnergy();

		Tap(menu.SuccessMenu.transform.Find("Replay"));
		Assert.Equal(2, Data.Level.Level);
		LevelUpPage page = UnityEngine.Object.FindObjectOfType<LevelUpPage>();
		Assert.Equal("1", page.lastLevel.text);
		Assert.Equal("2", page.currentLevel.text);
		// Energy is not spent while the level-up page is shown; GoOn spends the 5 and replays
		// once.
		Assert.Equal(energy, Data.GetCurrentEnergy());

		Tap(page.transform.Find("GoOn"));
		Assert.Equal(energy - 5, Data.GetCurrentEnergy());
		Assert.Equal(2, Data.Level.Level);
		Assert.Equal(10, Data.Level.XP);
		Assert.True(menu == null);
		Assert.True(page == null);
	}

	[Fact]
	public void WinningTheRegionsLastMissionShowsRegionOverAndMovesOnToTheNextRegion()
	{
		Assert.False(Data.IsRegionUnlocked(1));

		// Winning mis_tencent3 unlocks region 1 and shows the region-over page for the first
		// chapter.
		Finish("mis_tencent3", 0);

		Assert.True(Data.IsRegionUnlocked(1));
		RegionOverPage page = UnityEngine.Object.FindObjectOfType<RegionOverPage>();
		Assert.Equal("第一章", page.Region.text);
		Assert.Equal("Training Camp", page.Title.text);

		Tap(page.transform.Find("OK"));
		// OK moves the last played position to region 1, mission 0, and closes the page.
		Assert.Equal(1, Data.GetLastRegionID());
		Assert.Equal(0, Data.GetLastMissionID());
		Assert.True(page == null);
	}
}
