/*
 * xUnit tests that play missions as a player would, by tapping HUD paths, dragging and pressing
 * keys. Between those inputs they let game time pass with Engine.Run or single frames with
 * Engine.Step, then check the mission, player, unit and medal state held by Main.Instance's
 * managers. The constructor boots to the menu for each test. StartBattle begins a mission through
 * an _Editor object and by default holds the environment's spawn nodes and unloads what they
 * brought, so each test places its own targets with Spawn. Several tests add a distant Rifleman
 * first so that the target is not the last enemy, while tests that want the last kill clear the
 * spawn nodes instead.
 */
using UnityEngine;
using UnityEngine.Internal;
using UnitSpace;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Path prefix of the HUD menu's buttons, joined with a button name as in Hud + "Shoot".
	/// </summary>
	const string Hud = "UI Root/HUD/HUDMenu/";

	/// <summary>
	/// xUnit builds a new instance for each test, so every test begins here: booted to the menu,
	/// with the TeachManager's state set to End and half a second run before its first step.
	/// </summary>
	public BattleTests()
	{
		TestGame.BootToMenu();
		Main.Instance.TeachManager.State = TeachManager.TeachState.End;
		Engine.Run(0.5f);
	}

	/// <summary>Loads the mission and begins it as the editor's start object does; unless spawning,
	/// the environment's spawn nodes are held (still to come) and what they brought goes.</summary>
	static KTPlayer StartBattle(string mission = "mis_tencent1", bool spawning = false)
	{
		// The editor object gets the HUD handler and the mission name before the 0.3 seconds run
		// in which it begins the mission, and the player is read from Main.Instance only after
		// that.
		_Editor editor = new GameObject("Editor").AddComponent<_Editor>();
		editor.hudMenu = HUDActionHandler.Instance;
		editor.mission = mission;
		Engine.Run(0.3f);
		if (!spawning)
		{
			// The nodes stay in spawnNodes, only inactive, so a test that wants its kill to be the
			// last enemy's clears that list as well.
			NavigationPath.Instance.spawnNodes.ForEach(node => node.isActive = false);
			Main.Instance.MissionManager.EnemyManager.UnLoad();
			Engine.Run(0.1f);
		}
		return Main.Instance.Player;
	}

	/// <summary>A unit of the data at a fire node of the environment, then moved to the place; a held
	/// one's mind is off, so it stays there and doesn't fire.</summary>
	static Unit Spawn(string name, Vector3 at, bool held = false)
	{
		// Every spawn uses the first FireNode found, wherever the unit is then moved; the unit is
		// made facing 180 degrees about y and keeps that node as its fireNode.
		FireNode node = UnityEngine.Object.FindObjectOfType<FireNode>();
		Unit unit = Main.Instance.MissionManager.EnemyManager.SpawnUnit(name, node.Position, Quaternion.Euler(0, 180, 0), node);
		unit.fireNode = node;
		unit.transform.position = at;
		unit.enabled = !held;
		return unit;
	}

	static void Tap(string path)
	{
		// A tap that Engine.Tap doesn't report as made fails the test here, at the tap, rather
		// than at a later assertion.
		Assert.True(Engine.Tap(path));
	}

	/// <summary>Taps the tool's HUD button; that spends one of the player's tools of the kind.</summary>
	static void UseTool(string button, Enums.eTool tool)
	{
		int tools = Main.Instance.PlayerData.GetToolCurrency(tool);
		Tap(Hud + "Tools/" + button);
		Assert.Equal(tools - 1, Main.Instance.PlayerData.GetToolCurrency(tool));
	}

	[Fact]
	public void AMissionBegunFromTheLoadingPageAimsByDragsZoomsWithTheSightsSliderAndSwapsWeapons()
	{
		// The mission panel is shown and given half a second before Start_LoadingMission; four
		// seconds then pass before the loading page's BeginBox is tapped.
		TopMenu.Instance.missionPanel.gameObject.SetActive(true);
		Engine.Run(0.5f);
		TopMenu.Instance.missionPanel.Start_LoadingMission();
		Engine.Run(4f);
		Tap("UI Root/TopMenu/UIRootContainer/LoadingPage/BeginBox");
		Engine.Run(0.5f);
		KTPlayer player = Main.Instance.Player;
		Assert.True(Main.Instance.MissionManager.IsMissionActive);
		Assert.NotNull(GameObject.Find("HUDMenu"));
		Assert.False(TopMenu.Instance.LoadingPage.activeSelf);
		// Once the mission has begun, the player stands exactly on its current node's position.
		Assert.Equal(player.currentNode.transform.position, player.transform.position);

		float yaw = player.playerCamera.transform.eulerAngles.y;
		Assert.True(Engine.Drag(Hud + "TouchArea", 50f, 0f));
		// A 50-pixel horizontal drag on the touch area turns the camera's yaw by 50 times
		// TurnRate; with a TurnRate of 0.2 that is 10 degrees, checked to 2 decimal places.
		Assert.Equal(yaw + 50f * player.playerCamera.TurnRate, player.playerCamera.transform.eulerAngles.y, 2);

		Tap(Hud + "Sight");
		Engine.Run(0.5f);
		float fov = Camera.main.fieldOfView;
		// Dragging the zoom slider 200 along x takes the sight to its MaxPower, and the field of
		// view is then narrower than the value read before the drag.
		Assert.True(Engine.Drag("UI Root/ReticleScope_NEW(Clone)/Zoom/Slider", 200f, 0f));
		Assert.Equal(player.ActiveWeapon.Sight.MaxPower, player.ActiveWeapon.Sight.Power);
		Assert.True(Camera.main.fieldOfView < fov);

		Tap(Hud + "Swap");
		Engine.Run(0.5f);
		// After Swap the secondary weapon is active and the sight stays enabled.
		Assert.Same(player.secondaryWeapon, player.ActiveWeapon);
		Assert.True(player.control.EnableSight);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseStopsTheGameResumeGoesOnAndQuitEndsTheMissionForTheMenu()
	{
		KTPlayer player = StartBattle();
		Engine.Key(KeyCode.Escape);
		Engine.Run(0.1f);
		Assert.NotNull(GameObject.Find("UI Root/HUD/PausePane"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(player.playerCamera.enabled);

		Tap("UI Root/HUD/PausePane/Resume");
		Engine.Run(0.1f);
		Assert.Null(GameObject.Find("UI Root/HUD/PausePane"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(player.playerCamera.enabled);

		Tap(Hud + "Pause");
		Tap("UI Root/HUD/PausePane/Quit");
		// Quit ends the mission at the tap, with no time run: the mission is not won and none of
		// mis_tencent1's three stars is earned.
		Assert.False(Main.Instance.MissionManager.IsMissionActive);
		Assert.False(Main.Instance.MissionManager.MissionResults.Success);
		Assert.Equal(new[] { false, false, false }, Main.Instance.PlayerData.GetMissionStar("mis_tencent1"));
		Assert.Empty(Engine.Errors);
		// One frame of 1/30 second is enough for the player to be gone and the main menu to be up
		// again.
		Engine.Step(1f / 30f);
		Assert.Null(Main.Instance.Player);
		Assert.NotNull(GameObject.Find("UI Root/TopMenu/UIRootContainer/MainMenu"));
		Assert.Null(GameObject.Find("Player"));
	}

	[Fact]
	public void AShotThroughTheSightDamagesTheEnemyInTheMiddleOfTheViewAndAHeadShotKills()
	{
		KTPlayer player = StartBattle();
		// Sway is zeroed so the shots land where the sight's middle points and the hit positions
		// below stay fixed.
		player.ActiveWeapon.ConfigData.Sway = 0f;
		// This far Rifleman keeps an enemy alive, so killing the target doesn't end the mission,
		// which is checked at the end.
		Spawn("Rifleman", new Vector3(30f, 0f, 30f));
		Tap(Hud + "Sight");
		Engine.Run(0.5f);
		Assert.True(player.control.EnableSight);
		Assert.True(player.scopeReticle.IsVisible);

		Unit unit = Spawn("Rifleman", new Vector3(0f, 6.2f, 0f));
		Tap(Hud + "Shoot");
		// A Rifleman starts with 50 health here, so one hit leaves 50 minus the weapon's Damage
		// and it lives, while the magazine drops to 4.
		Assert.Equal(50f - player.ActiveWeapon.ConfigData.Damage, unit.health);
		Assert.False(unit.isDead);
		Assert.Equal(4, player.ActiveWeapon.Ammo);

		// A second tap straight away fires nothing, so ammo stays 4; 1.5 seconds later a shot
		// fires again, and the target lowered from 6.2 to 5.9 is hit in the head and killed.
		Tap(Hud + "Shoot");
		Assert.Equal(4, player.ActiveWeapon.Ammo);

		Engine.Run(1.5f);
		unit.transform.position = new Vector3(0f, 5.9f, 0f);
		Tap(Hud + "Shoot");
		Assert.True(unit.isDead);
		Assert.Equal(1, Main.Instance.MissionManager.MissionResults.NumHeadShotKills);
		Assert.NotNull(GameObject.Find("HitWord(Clone)"));
		Assert.True(Main.Instance.MissionManager.IsMissionActive);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AKillByHeadShotAddsToTheKillHeadShotAndRifleMedals()
	{
		StartBattle();
		PlayerData data = Main.Instance.PlayerData;
		Spawn("Rifleman", new Vector3(30f, 0f, 30f));
		// Sway is left as it is here, and this one shot at (0.4, 6, 30) still kills by a head
		// shot.
		Unit unit = Spawn("Rifleman", new Vector3(0.4f, 6f, 30f));
		Tap(Hud + "Shoot");
		Assert.True(unit.isDead);
		Assert.Equal(1, Main.Instance.MissionManager.MissionResults.NumHeadShotKills);
		Assert.Equal(1, data.GetMadelCurrency(MadelDataManager.MadelType.KillEnemy));
		Assert.Equal(1, data.GetMadelCurrency(MadelDataManager.MadelType.KillHead));
		Assert.Equal(1, data.GetMadelCurrency(MadelDataManager.MadelType.KillByRifle));
		Assert.Equal(0, data.GetMadelCurrency(MadelDataManager.MadelType.KillBody));
		// After LoadData, the entry titled Head Hunter shows the one head-shot kill as a float
		// count.
		Main.Instance.MadelDataManager.LoadData();
		Assert.Equal(1f, Main.Instance.MadelDataManager.madelDataUnit.Find(m => m.title == "Head Hunter").currentcount);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("Arm", MadelDataManager.MadelType.KillAim)]
	[InlineData("Hand", MadelDataManager.MadelType.KillHand)]
	[InlineData("Leg", MadelDataManager.MadelType.KillLeg)]
	public void AKillByAShotAtAnArmAHandOrALegAddsToThatPartsMedalOnly(string part, MadelDataManager.MadelType madel)
	{
		KTPlayer player = StartBattle();
		player.ActiveWeapon.ConfigData.Sway = 0f;
		PlayerData data = Main.Instance.PlayerData;
		Spawn("Rifleman", new Vector3(30f, 0f, 30f));
		Unit unit = Spawn("Rifleman", new Vector3(0f, 0f, 30f));
		// With 1 health any hit kills, so the test checks only which part's medal the kill goes
		// to.
		unit.health = 1f;
		Vector3 eye = player.playerCamera.transform.position;
		Vector3 at = System.Array.Find(unit.GetComponentsInChildren<Transform>(), t => t.name == part).position;
		// Shifts the unit in x and y only, by the eye minus the part, so the part ends at the
		// eye's x and y at its own z; for an eye at (0, 6, 0) and a part at (0.3, 1.2, 30), the
		// shift is (-0.3, 4.8, 0) and the part lands at (0, 6, 30).
		unit.transform.position += new Vector3(eye.x - at.x, eye.y - at.y, 0f);
		Tap(Hud + "Shoot");
		Assert.True(unit.isDead);
		Assert.Equal(1, data.GetMadelCurrency(madel));
		// Of these five part medals, only the one for the part shot reaches 1, and KillHead and
		// KillBody stay 0.
		foreach (MadelDataManager.MadelType other in new[] { MadelDataManager.MadelType.KillAim, MadelDataManager.MadelType.KillHand, MadelDataManager.MadelType.KillLeg, MadelDataManager.MadelType.KillHead, MadelDataManager.MadelType.KillBody })
		{
			Assert.Equal(other == madel ? 1 : 0, data.GetMadelCurrency(other));
		}
	}

	[Fact]
	public void AShotBarrelExplodesOnTheUnitsAroundAndCountsForTheStarAndTheMedal()
	{
		StartBattle("mis_tencent2");
		GameObject barrel = GameObject.Find("Training(Clone)/Barrel");
		// The barrel is put in the shot's path, and the held Rifleman is about 3.1 from it ((2, 6,
		// 12) minus (0.4, 7.7, 10) is (1.6, -1.7, 2)), so only the explosion can kill it.
		barrel.transform.position = new Vector3(0.4f, 7.7f, 10f);
		Unit near = Spawn("Rifleman", new Vector3(2f, 6f, 12f), true);
		Tap(Hud + "Shoot");
		Engine.Run(0.2f);
		// Compared with == rather than Assert.Null, because Unity's operator makes a destroyed
		// object equal null while the C# reference is still set.
		Assert.True(barrel == null);
		Assert.True(near.isDead);
		Assert.Equal(1, Main.Instance.MissionManager.MissionResults.NumShotBarrel);
		PlayerData data = Main.Instance.PlayerData;
		Assert.Equal(1, data.GetMadelCurrency(MadelDataManager.MadelType.ShootBarrel));
		Assert.Equal(1, data.GetMadelCurrency(MadelDataManager.MadelType.KillEnemy));
		// The explosion's kill counts for KillEnemy and ShootBarrel but not as a body kill.
		Assert.Equal(0, data.GetMadelCurrency(MadelDataManager.MadelType.KillBody));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("Hostage", MissionResults.ReasonType.HostageDie, "失败原因：人质死亡")]
	[InlineData("Civilian", MissionResults.ReasonType.PeopleDie, "失败原因：平民死亡")]
	public void ShootingAHostageOrACivilianEndsTheMissionFailedWithItsReason(string name, MissionResults.ReasonType reason, string text)
	{
		StartBattle("mis_tencent3");
		Spawn("Rifleman", new Vector3(30f, 0f, 30f));
		Unit unit = Spawn(name, new Vector3(0.4f, 6f, 30f));
		Tap(Hud + "Shoot");
		Assert.True(unit.isDead);
		// Fifteen seconds are run for the failure to end the mission and bring up the over menu,
		// whose reason label then carries the text for the case.
		Engine.Run(15f);
		MissionManager mission = Main.Instance.MissionManager;
		Assert.False(mission.IsMissionActive);
		Assert.False(mission.MissionResults.Success);
		Assert.Equal(reason, mission.MissionResults.FailReason);
		Assert.Equal(text, GameObject.Find("OverMenu(Clone)").GetComponent<OverMenu>().ReasonWord.text);
	}

	[Fact]
	public void TheCampsHolderTakesItsHostageAndItsDeathReleasesIt()
	{
		StartBattle("mis_tencent3", true);
		// With spawning left on, 0.2 seconds bring in the camp's HostageHolder and Hostage, which
		// are found by data name in Unit.All.
		Engine.Run(0.2f);
		Unit holder = Unit.All.Find(u => u.data.name == "HostageHolder");
		Unit hostage = Unit.All.Find(u => u.data.name == "Hostage");
		Assert.False(holder.body.dagger.activeSelf);
		// Steps at most 300 frames of 1/30 second, ten seconds in all, and stops at the first
		// frame where the holder is in TakeHostage; the assertion after the loop fails if that
		// never happened.
		for (int frame = 0; frame < 300 && holder.attackState != AttackExecutor.State.TakeHostage; frame++)
		{
			Engine.Step(1f / 30f);
		}
		Assert.Equal(AttackExecutor.State.TakeHostage, holder.attackState);
		Assert.Same(hostage, holder.targetUnit);
		Assert.True(holder.body.dagger.activeSelf);
		Assert.False(holder.body.weapon.activeSelf);
		Assert.Equal(EAnimation.HostageKneel, hostage.body.currentAnimation);

		// Moving the holder into the shot's path lets one shot kill it, after which the hostage
		// lives and plays its release animation.
		holder.transform.position = new Vector3(0.4f, 6f, 30f);
		Tap(Hud + "Shoot");
		Assert.True(holder.isDead);
		Assert.False(hostage.isDead);
		Assert.Equal(EAnimation.HostageRelease, hostage.body.currentAnimation);
	}

	[Fact]
	public void KillingTheLastEnemyPlaysTheBulletCameraWhichThenEndsTheMissionWon()
	{
		KTPlayer player = StartBattle();
		Unit unit = Spawn("Rifleman", new Vector3(0.4f, 6f, 30f));
		// With the spawn nodes cleared, no enemy is still to come, so this kill is the last one
		// and starts the bullet camera.
		NavigationPath.Instance.spawnNodes.Clear();
		Tap(Hud + "Shoot");
		Assert.True(unit.isDead);
		Assert.NotNull(player.playerCamera.GetComponent<BulletCameraNew>());
		Assert.True(player.control.IsBulletTime);
		// Once bullet time begins, the Shoot button is no longer found; a Unity object converts to
		// false when it is missing.
		Assert.False(GameObject.Find(Hud + "Shoot"));
		Engine.Run(1f);
		Assert.NotNull(GameObject.Find("Movie_UI"));
		// One second in, Movie_UI is shown and time runs at under a tenth of normal speed; ten
		// seconds more end the mission won and remove it.
		Assert.True(Time.timeScale < 0.1f);

		Engine.Run(10f);
		MissionManager mission = Main.Instance.MissionManager;
		Assert.False(mission.IsMissionActive);
		Assert.True(mission.MissionResults.Success);
		Assert.NotNull(GameObject.Find("OverMenu(Clone)"));
		Assert.Null(GameObject.Find("Movie_UI"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APauseDuringTheBulletCameraHoldsItAndAfterResumeItEndsTheMissionWon()
	{
		StartBattle();
		Spawn("Rifleman", new Vector3(0.4f, 6f, 30f));
		NavigationPath.Instance.spawnNodes.Clear();
		Tap(Hud + "Shoot");
		Engine.Run(1f);
		// Escape pauses the bullet camera one second in; after Resume, the 10 seconds still end
		// the mission won.
		Engine.Key(KeyCode.Escape);
		Engine.Run(0.5f);
		Tap("UI Root/HUD/PausePane/Resume");
		Engine.Run(10f);
		Assert.False(Main.Instance.MissionManager.IsMissionActive);
		Assert.True(Main.Instance.MissionManager.MissionResults.Success);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheEnvironmentsSpawnNodesBringTheirEnemiesInOnTimeWhoWalkAndShootThePlayer()
	{
		KTPlayer player = StartBattle("mis_tencent1", true);
		// With spawning on, only one unit is there at first; seven seconds later there are five
		// and the first has moved, and after ten more the player has taken damage.
		Unit first = Assert.Single(Unit.All);
		Vector3 start = first.transform.position;
		Engine.Run(7f);
		Assert.Equal(5, Unit.All.Count);
		Assert.NotEqual(start, first.transform.position);
		Engine.Run(10f);
		Assert.True(player.health < player.healthMax);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NextAfterAMissionFromTheMissionsPageReturnsToThatPageOnTheNextMission()
	{
		// The mission is begun after opening the Missions page from the main menu, then EndMission
		// is called directly once the spawn nodes are cleared.
		Tap("UI Root/TopMenu/UIRootContainer/MainMenu/Mission");
		StartBattle();
		NavigationPath.Instance.spawnNodes.Clear();
		Main.Instance.EndMission();
		Engine.Run(3f);
		// Three seconds after the end, the success menu's Next leads back to MissionPanel rather
		// than MainMenu.
		Tap("UI Root/OverMenu(Clone)/SuccessMenu/Next");
		Engine.Run(1f);
		Assert.NotNull(GameObject.Find("UI Root/TopMenu/UIRootContainer/MissionPanel"));
		Assert.Null(GameObject.Find("UI Root/TopMenu/UIRootContainer/MainMenu"));
		// Both the saved last mission ID and the panel's selected index are 1 after Next.
		Assert.Equal(1, Main.Instance.PlayerData.GetLastMissionID());
		Assert.Equal(1, TopMenu.Instance.missionPanel.scrollView.selectRegionView.selectMissionIdx);
	}

	[Fact]
	public void AReplayAfterALossStartsWithFullHealthAndMagazineAndCanBeLostAgain()
	{
		KTPlayer player = StartBattle();
		// One round left lets the test show later that the replay refills the magazine; 150 damage
		// is more than the player's 100 health, so the mission is lost at once.
		player.ActiveWeapon.Ammo = 1;
		player.TakeDamage(new KTPlayer.HitSummary { damage = 150f }, 0f);
		Assert.False(Main.Instance.MissionManager.MissionResults.Success);
		Engine.Run(0.5f);
		// Replay leads to the Begin page, whose Start begins the mission again.
		Tap("UI Root/OverMenu(Clone)/FailedMenu/Replay");
		Tap("UI Root/TopMenu/UIRootContainer/Begin/Start");
		Engine.Run(0.5f);

		Assert.True(Main.Instance.MissionManager.IsMissionActive);
		Assert.Equal(player.healthMax, player.health);
		Assert.Equal(player.ActiveWeapon.ConfigData.MagazineCapacity, player.ActiveWeapon.Ammo);
		player.TakeDamage(new KTPlayer.HitSummary { damage = 150f }, 0f);
		Assert.False(Main.Instance.MissionManager.IsMissionActive);
		Assert.Equal(MissionResults.ReasonType.PlayerDie, Main.Instance.MissionManager.MissionResults.FailReason);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnEmptyMagazineReloadsForTheWeaponsReloadTimeAndAFullOneDoesNot()
	{
		KTPlayer player = StartBattle();
		Weapon.RangedWeapon weapon = player.ActiveWeapon;
		// With a full magazine, Reload doesn't start a reload.
		Tap(Hud + "Reload");
		Assert.False(weapon.IsReloading);

		weapon.Ammo = 0;
		Tap(Hud + "Shoot");
		Assert.True(weapon.IsReloading);
		Assert.NotNull(GameObject.Find("TimeAround(Clone)"));
		// Trace: with a ReloadMagazine of 2 seconds, the magazine is still empty at 1.8 seconds
		// and full at 2.2; the 0.2 second margins on each side allow for frame steps.
		Engine.Run(weapon.ConfigData.ReloadMagazine - 0.2f);
		Assert.Equal(0, weapon.Ammo);
		Engine.Run(0.4f);
		Assert.False(weapon.IsReloading);
		Assert.Equal(weapon.ConfigData.MagazineCapacity, weapon.Ammo);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnemyRocketsLowerThePlayersHealthAndAtNoneTheMissionFails()
	{
		KTPlayer player = StartBattle();
		Unit rocketMan = Spawn("RocketMan", new Vector3(0f, 0f, 40f), true);
		for (int i = 0; i < 5; i++)
		{
			GameObject rocket = new GameObject("Rocket");
			rocket.transform.position = rocketMan.transform.position;
			RPGBullet bullet = rocket.AddComponent<RPGBullet>();
			// Each rocket is aimed 1.5 above the player's node, in the node's own space, and is
			// set on the player by the held RocketMan.
			bullet.Init(player.currentNode.transform.TransformPoint(0, 1.5f, 0));
			bullet.setPlayer(player.currentNode, rocketMan);
			Engine.Run(4f);
			// Each rocket takes 20 from 100 health, leaving 80 after the first and 0 after the
			// fifth, when the mission fails with PlayerDie.
			Assert.Equal(100f - 20f * (i + 1), player.health);
		}
		MissionManager mission = Main.Instance.MissionManager;
		Assert.False(mission.IsMissionActive);
		Assert.False(mission.MissionResults.Success);
		Assert.Equal(MissionResults.ReasonType.PlayerDie, mission.MissionResults.FailReason);
		Assert.NotNull(GameObject.Find("OverMenu(Clone)"));
		Assert.False(GameObject.Find(Hud + "Shoot"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheHealthToolIsSpentToHealThePlayerAndWithNoneLeftItDoesNothing()
	{
		KTPlayer player = StartBattle();
		PlayerData data = Main.Instance.PlayerData;
		player.health = 30f;
		// ButtonSpeed spends a ToolSlow and brings health from 30 back to healthMax, counted once
		// in CurrentUseHealthCount.
		UseTool("ButtonSpeed", Enums.eTool.ToolSlow);
		Assert.Equal(player.healthMax, player.health);
		Assert.Equal(1, Main.Instance.MissionManager.CurrentUseHealthCount);

		// Adding minus the current count sets it to 0; with none left, the tap heals nothing, the
		// use count stays 1 and the button's Count label shows "+".
		data.AddToolCurrency(Enums.eTool.ToolSlow, -data.GetToolCurrency(Enums.eTool.ToolSlow));
		player.health = 30f;
		Tap(Hud + "Tools/ButtonSpeed");
		Engine.Run(0.1f);
		Assert.Equal(30f, player.health);
		Assert.Equal(0, data.GetToolCurrency(Enums.eTool.ToolSlow));
		Assert.Equal(1, Main.Instance.MissionManager.CurrentUseHealthCount);
		Assert.Equal("+", GameObject.Find(Hud + "Tools/ButtonSpeed/Count").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AGrenadeIsSpentAndExplodesOnTheUnitsAroundWhereTheViewPoints()
	{
		KTPlayer player = StartBattle();
		// Both Riflemen are held so they stay put; the near one at z 3.8 is in the grenade's reach
		// and the far one at (30, 0, 30) is not.
		Unit near = Spawn("Rifleman", new Vector3(0.4f, 6f, 3.8f), true);
		Unit far = Spawn("Rifleman", new Vector3(30f, 0f, 30f), true);
		UseTool("ButtonTelephoto", Enums.eTool.ToolTelephoto);
		Assert.Equal(1, Main.Instance.MissionManager.CurrentUseGrenadeCount);
		Assert.True(player.control.isGrenades);

		// Four seconds are run for the grenade to land and explode, after which isGrenades is
		// false again.
		Engine.Run(4f);
		Assert.True(near.isDead);
		Assert.False(far.isDead);
		Assert.False(player.control.isGrenades);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ARocketIsSpentFiredAtTheMiddleOfTheViewAndExplodesOnArrival()
	{
		StartBattle();
		Unit near = Spawn("Rifleman", new Vector3(0.4f, 6f, 3.8f), true);
		Unit far = Spawn("Rifleman", new Vector3(30f, 0f, 30f), true);
		// ButtonLastHit spends a ToolBullet, and three seconds are enough for the rocket to
		// arrive.
		UseTool("ButtonLastHit", Enums.eTool.ToolBullet);
		Assert.Equal(1, Main.Instance.MissionManager.CurrentUseRPGCount);

		Engine.Run(3f);
		Assert.True(near.isDead);
		Assert.False(far.isDead);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ARocketKillingTheLastEnemyEndsTheMissionWon()
	{
		StartBattle();
		Unit unit = Spawn("Rifleman", new Vector3(0.4f, 6f, 3.8f), true);
		NavigationPath.Instance.spawnNodes.Clear();
		// Tapped directly, without UseTool's check on the tool count.
		Tap(Hud + "Tools/ButtonLastHit");
		Engine.Run(3f);
		Assert.True(unit.isDead);
		Assert.False(Main.Instance.MissionManager.IsMissionActive);
		Assert.True(Main.Instance.MissionManager.MissionResults.Success);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASupportMissionEndsWithTheAirStrikeWhoseBombsKillTheUnitsBelow()
	{
		KTPlayer player = StartBattle("mis_fc2_02");
		Assert.NotNull(GameObject.Find("FrontierValley(Clone)/Navigation/SupportPath0(Clone)"));
		// airSupportTime is set to 1 so the strike begins within one second's run, in bullet time.
		player.control.airSupportTime = 1f;
		Unit near = Spawn("Rifleman", new Vector3(0f, 0f, 0f), true);
		Unit far = Spawn("Rifleman", new Vector3(60f, 0f, 60f), true);
		Engine.Run(1f);
		Assert.NotNull(GameObject.Find("AirAttack"));
		Assert.True(player.control.IsBulletTime);

		// Ten seconds kill the Rifleman at the origin but not the one at (60, 0, 60); five more
		// end the mission won, with the AirAttack object gone.
		Engine.Run(10f);
		Assert.True(near.isDead);
		Assert.False(far.isDead);
		Engine.Run(5f);
		MissionManager mission = Main.Instance.MissionManager;
		Assert.False(mission.IsMissionActive);
		Assert.True(mission.MissionResults.Success);
		Assert.Null(GameObject.Find("AirAttack"));
		Assert.Empty(Engine.Errors);
	}
}
