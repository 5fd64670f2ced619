/*
 * Drives menu screens by tapping GameObject paths under UI Root after booting to the menu, then
 * reads labels, currency and tutorial state. The tests cover claiming a reached medal's gift once,
 * the once-a-day free lottery draw, and where the turntable stops. They also check that taps are
 * refused while the turntable spins, and that tutorial steps end on the right button or talk.
 * Engine.Run between taps gives the opened pages time to appear.
 */
using System;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class MedalTutorialTests
{
	/// <summary>
	/// Path prefix of the pages hosted under the top menu.
	/// </summary>
	const string Container = "UI Root/TopMenu/UIRootContainer/";

	public MedalTutorialTests()
	{
		Engine.Reset();
	}

	static string Text(string path)
	{
		return Engine.Get(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void AReachedMedalShowsItsProgressAndItsGiftIsGrantedOnce()
	{
		TestGame.BootToMenu();
		PlayerData player = Main.Instance.PlayerData;
		// One Active medal currency reaches the first medal, and reloading the medal data counts
		// it as one new medal.
		player.AddMadelCurrency(MadelDataManager.MadelType.Active, 1);
		Main.Instance.MadelDataManager.LoadData();
		Assert.Equal(1, Main.Instance.MadelDataManager.GetNewMadelCount());

		Assert.True(Engine.Tap(Container + "MainMenu/Madel"));
		Engine.Run(1f);
		string first = Container + "MadelPanel/Scroll/View/Grid/UnitPane1/";
		// The first pane shows 1 of 1 and a claim button; the third shows 0 of 5.
		Assert.Equal("1/1", Text(first + "Hide/Bar/Label"));
		Assert.Equal("领取", Text(first + "Hide/Get/Label"));
		Assert.Equal("0/5", Text(Container + "MadelPanel/Scroll/View/Grid/UnitPane3/Hide/Bar/Label"));

		int gems = player.GetCurrency(Enums.eCurrency.Hard);
		// Claiming goes through a gift menu whose Get button grants 10 gems. It marks medal "0" as
		// got, changes the button label and clears the new-medal count.
		Assert.True(Engine.Tap(first + "Hide/Get"));
		Engine.Run(0.1f);
		Assert.True(Engine.Tap("UI Root/GetGiftMenu(Clone)/BackSmall/Get"));
		Engine.Run(0.1f);
		Assert.Equal(gems + 10, player.GetCurrency(Enums.eCurrency.Hard));
		Assert.True(player.GetMadelGot("0"));
		Assert.Equal("已领取", Text(first + "Hide/Get/Label"));
		Assert.Equal(0, Main.Instance.MadelDataManager.GetNewMadelCount());

		// A second tap opens no gift menu and grants nothing.
		Engine.Tap(first + "Hide/Get");
		Engine.Run(0.1f);
		Assert.Null(Engine.Get("UI Root/GetGiftMenu(Clone)"));
		Assert.Equal(gems + 10, player.GetCurrency(Enums.eCurrency.Hard));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheLotteryDrawsFreeOnceADay()
	{
		TestGame.BootToMenu();
		PlayerData player = Main.Instance.PlayerData;
		const string page = "UI Root/LotteryPage(Clone)/";
		LotteryPage.Creat();
		Engine.Run(0.1f);
		Assert.Equal("免费抽取", Text(page + "Draw/Label"));

		int gems = player.GetCurrency(Enums.eCurrency.Hard);
		// The first draw of the day is free and gives 50 gems.
		Assert.True(Engine.Tap(page + "Draw"));
		Engine.Run(0.1f);
		Assert.Equal(gems + 50, player.GetCurrency(Enums.eCurrency.Hard));
		Assert.Equal("宝石 X 50", Text(page + "GetGift/Label"));
		// The last draw day is stored as whole days: ticks divided by ticks per day.
		Assert.Equal((int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay), player.GetLotterylastDay());
		Assert.Equal("抽取1次", Text(page + "Draw/Label"));

		Assert.True(Engine.Tap(page + "GetGift/OK"));
		// A second draw on the same day shows no gift and leaves the gems unchanged.
		Assert.True(Engine.Tap(page + "Draw"));
		Engine.Run(0.1f);
		Assert.Null(Engine.Get(page + "GetGift"));
		Assert.Equal(gems + 50, player.GetCurrency(Enums.eCurrency.Hard));

		// On another day the page opens with a free draw again.
		player.SetLotterylastDay(DateTime.Now.Day % 28 + 1);
		// The day set above, Day % 28 + 1, is between 1 and 28, far below today's day count, so it
		// reads as an earlier day.
		Assert.True(Engine.Tap(page + "Close"));
		Engine.Run(0.1f);
		LotteryPage.Creat();
		Engine.Run(0.1f);
		Assert.Equal("免费抽取", Text(page + "Draw/Label"));
		Assert.True(Engine.Tap(page + "Draw"));
		Engine.Run(0.1f);
		Assert.NotNull(Engine.Get(page + "GetGift"));
		Assert.Equal((int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay), player.GetLotterylastDay());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheTurntableStopsOnAPrizeSlotAndRefusesASpinWhileTurning()
	{
		TestGame.BootToMenu();
		const string page = "UI Root/TurnTablePage(Clone)/";
		TurnTablePage.Create();
		Engine.Run(0.1f);

		Assert.True(Engine.Tap(page + "Start"));
		Engine.Run(1f);
		// One second into the spin, Start and Back both refuse the tap; 5 more seconds let the
		// spin stop.
		Assert.False(Engine.Tap(page + "Start"));
		Assert.False(Engine.Tap(page + "Back"));
		Engine.Run(5f);

		// Only slots 0 (-27..27 degrees) and 3 (153..207) can be won.
		float z = Engine.Get(page + "Needle").transform.localEulerAngles.z;
		// Slot 0 wraps through zero, so in Euler angles it shows as 0..27 or 333..360. The extra
		// 0.01 allows for float error.
		Assert.True(z <= 27.01f || z >= 332.99f || (z >= 152.99f && z <= 207.01f), "needle at " + z);
		Assert.True(Engine.Tap(page + "Back"));
		Engine.Run(0.1f);
		Assert.Null(Engine.Get("UI Root/TurnTablePage(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheUpgradeLessonEndsOnBackAndNotOnAnotherButton()
	{
		TestGame.BootToMenu();
		Assert.Equal(TeachManager.TeachState.Phone, Main.Instance.TeachManager.State);
		Main.Instance.TeachManager.State = TeachManager.TeachState.UIUpGradeEndBack;

		Assert.True(Engine.Tap(Container + "MainMenu/Madel"));
		Engine.Run(0.2f);
		// Tapping another button leaves the state as it was.
		Assert.Equal(TeachManager.TeachState.UIUpGradeEndBack, Main.Instance.TeachManager.State);

		Assert.True(Engine.Tap("UI Root/TopMenu/TopBack/Back"));
		Engine.Run(0.2f);
		// Back ends the tutorial and removes the teach menu.
		Assert.Equal(TeachManager.TeachState.End, Main.Instance.TeachManager.State);
		Assert.Null(Engine.Get("UI Root/TeachMenu"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheFirstBattleEndsOnTheTalkWhoseNextStartsTheMenuLesson()
	{
		TestGame.BootToMenu();
		// Seven seconds let the call appear; answering it leads to SightTalk 4 s later.
		Engine.Run(7f);
		Assert.True(Engine.Tap("UI Root/TeachMenu/Phone/Answer"));
		Engine.Run(4f);
		Assert.Equal(TeachManager.TeachState.SightTalk, Main.Instance.TeachManager.State);

		// The last kill's closing scene ends the mission in the tutorial's last step.
		Main.Instance.TeachManager.State = TeachManager.TeachState.TeachOneOver;
		Main.Instance.EndMission();
		Engine.Run(0.1f);
		Assert.Equal("干得漂亮！迎接真正的挑战吧", Text("UI Root/TeachMenu/Talk/Label"));
		// No results menu opens; the talk shows instead, and its Next moves the tutorial on to
		// UITalk.
		Assert.Null(UnityEngine.Object.FindObjectOfType<OverMenu>());
		Assert.Empty(Engine.Errors);

		Assert.True(Engine.Tap("UI Root/TeachMenu/Talk/Next"));
		Engine.Run(1f);
		Assert.Equal(TeachManager.TeachState.UITalk, Main.Instance.TeachManager.State);
		Assert.Equal("恭喜您通过全部考验", Text("UI Root/TeachMenu/Talk/Label"));
	}

	[Fact]
	public void AFinishedTutorialStaysFinished()
	{
		// The string BootToMenu returns is later passed to Restart. Restarting from it keeps the
		// ended state, while a plain Boot starts at Phone again.
		string data = TestGame.BootToMenu();
		Main.Instance.TeachManager.State = TeachManager.TeachState.UIUpGradeEndBack;
		Assert.True(Engine.Tap("UI Root/TopMenu/TopBack/Set"));
		Engine.Run(0.2f);

		TestGame.Restart(data);
		Assert.Equal(TeachManager.TeachState.End, Main.Instance.TeachManager.State);
		TestGame.Boot();
		Assert.Equal(TeachManager.TeachState.Phone, Main.Instance.TeachManager.State);
	}

	[Fact]
	public void TheLastToolTipOfTheMenuLessonLeavesTheBattlePausable()
	{
		string data = TestGame.Boot();
		Main.Instance.PlayerData.SetTeachUI(true);
		Main.Instance.TeachManager.State = TeachManager.TeachState.End;
		TestGame.Restart(data, true);
		Assert.True(Engine.Tap("UI Root/TeachMenu/Talk/Next"));
		Assert.True(Engine.Tap(Container + "MainMenu/Mission"));
		Engine.Run(0.5f);
		Assert.True(Engine.Tap(Container + "WeaponPage/Btn_StartMission"));
		Engine.Run(0.5f);
		Assert.True(Engine.Tap("UI Root/TeachMenu/UI/SelectLevel"));
		Assert.True(Engine.Tap(Container + "MissionPanel/Btn_StartMission"));
		Assert.True(Engine.Tap("UI Root/RecommandWeaponUpgradePanel/Bg/Play"));
		Engine.Run(4f);
		Assert.True(Engine.Tap(Container + "LoadingPage/BeginBox"));
		Engine.Run(1.5f);
		// While the battle's tooltips show, time is frozen at scale 0 and there is no pause
		// button.
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(Engine.Get("UI Root/HUD/HUDMenu/Pause"));

		// Three taps page through the tooltips. After the last one, the tutorial is at End, time
		// runs at scale 1 and Pause can be tapped.
		for (int i = 0; i < 3; i++)
		{
			Assert.True(Engine.Tap("UI Root/TeachMenu/UI/NextWord"));
		}
		Engine.Run(0.5f);
		Assert.Equal(TeachManager.TeachState.End, Main.Instance.TeachManager.State);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Engine.Tap("UI Root/HUD/HUDMenu/Pause"));
		Assert.Empty(Engine.Errors);
	}
}
