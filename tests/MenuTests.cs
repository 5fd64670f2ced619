/*
 * Checks menu navigation after a boot. Outside the real game, Escape opens the fake UI and not the
 * exit menu. The tests also cover the top menu's page stack with Back, reopening the missions page
 * after a mission, and the settings turn-speed slider with Cancel. PageList holds page ids: 0 for
 * the main menu and 5 for the missions panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class MenuTests
{
	const string Container = "UI Root/TopMenu/UIRootContainer/";

	[Fact]
	public void OutsideTheRealGameTheMenuShowsTheFakeUI()
	{
		string data = TestGame.Boot();
		Engine.Key(KeyCode.Escape);
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find("UI Root/FakeUI(Clone)"));
		Assert.Null(GameObject.Find("UI Root/ExitMenu(Clone)"));
		Assert.Null(TopMenu.Instance.PageList);
		Assert.Empty(Engine.Errors);

		// A mission starts from there, and its battle's start hides the top menu and the loading page.
		Main.Instance.TeachManager.State = TeachManager.TeachState.End;
		// Restarting from the booted data with the tutorial marked ended brings up the menu from
		// which the mission is started.
		TestGame.Restart(data);
		Assert.True(Engine.Tap(Container + "MainMenu/Mission"));
		Engine.Run(0.5f);
		Assert.True(Engine.Tap(Container + "MissionPanel/Btn_StartMission"));
		Assert.True(Engine.Tap("UI Root/RecommandWeaponUpgradePanel/Bg/Play"));
		Engine.Run(4f);
		Assert.True(Engine.Tap(Container + "LoadingPage/BeginBox"));
		Engine.Run(1f);
		Assert.Null(GameObject.Find(Container + "LoadingPage"));
		Assert.Null(TopMenu.Instance.PageList);
		Assert.Empty(Engine.Errors);

		// Back from a mission the menu reopens the missions page.
		Engine.Reset();
		// The last page is recorded before the player boots, and the menu opens on it.
		UIPageData.SetLastPage(UIPageData.Page.Mission);
		Player.Boot();
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find(Container + "MissionPanel"));
		Assert.Null(TopMenu.Instance.PageList);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PagesOpenOnTheStackAndBackReturns()
	{
		TestGame.BootToMenu();

		Assert.True(Engine.Tap(Container + "MainMenu/Mission"));
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find(Container + "MissionPanel"));
		Assert.Null(GameObject.Find(Container + "MainMenu"));
		// Opening missions pushes id 5 over the main menu's 0 and hides the main menu.
		Assert.Equal(new List<int> { 0, 5 }, TopMenu.Instance.PageList);

		Assert.True(Engine.Tap("UI Root/TopMenu/TopBack/Back"));
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find(Container + "MissionPanel"));
		Assert.NotNull(GameObject.Find(Container + "MainMenu"));
		Assert.Equal(new List<int> { 0 }, TopMenu.Instance.PageList);
	}

	[Fact]
	public void EscapeOnTheMainMenuOpensTheExitMenu()
	{
		TestGame.BootToMenu();
		Engine.Key(KeyCode.Escape);
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find("UI Root/ExitMenu(Clone)"));
	}

	[Fact]
	public void TheSettingsMenusTurnSpeedSliderTakesADragAndCancelPutsTheRateBack()
	{
		TestGame.BootToMenu();
		Assert.True(Engine.Tap("UI Root/TopMenu/TopBack/Set"));
		Engine.Run(0.2f);
		float rate = Main.Instance.PlayerData.GetPlayerTurnRate();

		// Dragging the bar 100 to the right raises the saved turn rate, and the camera takes the
		// same value.
		Assert.True(Engine.Drag("UI Root/SetMenu(Clone)/Bar", 100f, 0f));
		Assert.True(Main.Instance.PlayerData.GetPlayerTurnRate() > rate);
		Assert.Equal(Main.Instance.PlayerData.GetPlayerTurnRate(), KTPlayerCamera.Instance.TurnRate);

		// Cancel puts back the rate in effect on opening, saved and in the camera.
		Assert.True(Engine.Tap("UI Root/SetMenu(Clone)/Cancel"));
		Assert.Equal(rate, Main.Instance.PlayerData.GetPlayerTurnRate());
		Assert.Equal(rate, KTPlayerCamera.Instance.TurnRate);
	}
}
