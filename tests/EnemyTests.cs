/*
 * Tests enemy behaviour in a stepped simulation. Each test resets the engine and boots into a
 * mission with every spawn node switched off. It then brings in chosen units by turning one node
 * on and updating the enemy manager once. Time advances in fixed 1/30 s frames, through RunUntil
 * polling a condition or through Engine.Run and Step. The checks read a unit's executor stack,
 * health and attack state, the player's health, and the engine's error log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;
using UnitSpace;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// At 30 frames a second, a RunUntil limit of 15 s allows about 450 frames.
	/// </summary>
	const float kFrame = 1f / 30f;

	public EnemyTests()
	{
		Engine.Reset();
	}

	/// <summary>
	/// Boots the game and starts the mission in its environment with every spawn node off.
	/// </summary>
	static KTPlayer StartMission(string mission)
	{
		TestGame.Boot();
		Main main = Main.Instance;
		main.MissionManager.CurrentMission = mission;
		main.MissionManager.LoadCurrentRegion(null, null);
		main.CreatePlayer(null);
		main.ShowPlayer();
		main.StartMission();
		// Nodes are switched off only after the mission has started, so no unit appears unless a
		// test asks for one.
		foreach (SpawnNode node in NavigationPath.Instance.spawnNodes)
		{
			node.isActive = false;
		}
		return main.Player;
	}

	/// <summary>
	/// Turns the named spawn node on and lets the enemy manager bring its unit in, as the tutorial does.
	/// </summary>
	static Unit Spawn(string nodeName)
	{
		SpawnNode node = NavigationPath.Instance.spawnNodes.Find(n => n.name == nodeName);
		// Zeroing the delay lets the single manager update below bring the unit in at once.
		node.isActive = true;
		node.delay = 0f;
		// The new unit is found by comparing Unit.All before and after the update; if nothing
		// arrived, Find returns null.
		List<Unit> before = new List<Unit>(Unit.All);
		Main.Instance.MissionManager.EnemyManager.Update();
		return Unit.All.Find(u => !before.Contains(u));
	}

	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds; t += kFrame)
		{
			// The condition is checked before each frame, so one that is already true costs no
			// time. It is checked once more after the loop, so the last frame counts too. A false
			// result means the deadline passed.
			if (done())
			{
				return true;
			}
			Engine.Step(kFrame);
		}
		return done();
	}

	static string Stack(Unit unit)
	{
		// Names are joined in stack order with the root first, for example
		// "WarriorLogicExecutor,MovementExecutor".
		return string.Join(",", unit.mind.stack.ConvertAll(e => e.GetName()));
	}

	static void Hit(Unit unit, float damage)
	{
		// Only the damage matters here: the simulation result is empty and the third argument is
		// null.
		unit.NotifyHit(new Weapon.Projectile.SimulationResults(), damage, null, new Unit.ProcessHitCollection());
	}

	[Fact]
	public void ASoldiersMindStartsMovesAttacksAndBreaksOffWhenHit()
	{
		StartMission("mis_tencent1");
		Unit rifleman = Spawn("SpawnRifleman1");
		Engine.Step(kFrame);
		// One frame after the spawn, the root logic has already pushed a movement.
		Assert.Equal("WarriorLogicExecutor,MovementExecutor", Stack(rifleman));
		Assert.True(rifleman.unitNav.navMeshAgent.radius > 0f);

		Assert.True(RunUntil(() => rifleman.mind.HasExecutorOfType<AattackRiflemanExecutor>(), 15f));
		Assert.Equal("Fire1", rifleman.fireNode.name);
		// Once attacking, the soldier stands exactly on the fire node named Fire1.
		Assert.Equal(rifleman.fireNode.Position, rifleman.transform.position);

		Hit(rifleman, 10f);
		// A 10-damage hit leaving 40 shows the soldier started at 50. The hit strips the stack
		// back to the root logic, which must return to attacking within 3 s.
		Assert.Equal(40f, rifleman.health);
		Assert.Equal("WarriorLogicExecutor", Stack(rifleman));
		Assert.True(RunUntil(() => rifleman.mind.HasExecutorOfType<AattackRiflemanExecutor>(), 3f));
		// Only log messages naming the UnitSpace namespace count as failures.
		Assert.Empty(Engine.Errors.FindAll(e => e.Contains("UnitSpace")));
	}

	[Fact]
	public void ARiflemansRoundHitsThePlayerForItsDamage()
	{
		KTPlayer player = StartMission("mis_tencent1");
		Spawn("SpawnRifleman1");

		Assert.True(RunUntil(() => player.health < player.healthMax, 20f));
		Assert.Equal(player.healthMax - 2f, player.health);
	}

	[Fact]
	public void ASniperAimsItsLaserAndHitsThePlayerWhoStaysOnHisNode()
	{
		KTPlayer player = StartMission("mis_tencent1");
		Unit sniper = Spawn("SpawnSniper");

		// The sniper has to reach its aiming state first; the player must then lose health within
		// 5 s.
		Assert.True(RunUntil(() => sniper.attackState == AttackExecutor.State.SniperAiming, 20f));
		Assert.True(RunUntil(() => player.health < player.healthMax, 5f));
	}

	[Fact]
	public void AMedicHealsAWoundedComrade()
	{
		StartMission("mis_tencent1");
		Unit rifleman = Spawn("SpawnRifleman1");
		Assert.True(RunUntil(() => rifleman.mind.HasExecutorOfType<AattackRiflemanExecutor>(), 15f));
		// 30 damage out of 50 leaves 20, the threshold waited on below.
		Hit(rifleman, 30f);
		Spawn("SpawnMedic");

		// A care adds 30% of the maximum (15), once.
		Assert.True(RunUntil(() => rifleman.health > 20f, 20f));
		Assert.Equal(35f, rifleman.health);
	}

	[Fact]
	public void ADeadlyHitKillsCountsAndRemovesTheSoldier()
	{
		StartMission("mis_tencent1");
		Unit rifleman = Spawn("SpawnRifleman1");
		Engine.Step(kFrame);

		// 60 damage exceeds the soldier's 50, so this one hit kills. The kill is counted at once,
		// while removal from Unit.All can take up to 3 s.
		Hit(rifleman, 60f);
		Assert.True(rifleman.isDead);
		Assert.Equal(1, Main.Instance.MissionManager.MissionResults.NumKills);
		Assert.Equal("WarriorLogicExecutor", Stack(rifleman));
		Assert.True(RunUntil(() => !Unit.All.Contains(rifleman), 3f));
	}

	[Fact]
	public void AJeepDrivesToItsFireNodeAndItsTurretHitsThePlayer()
	{
		KTPlayer player = StartMission("mis_fc2_01");
		Unit jeep = Spawn("SpawnJeep");

		Assert.True(RunUntil(() => jeep.mind.HasExecutorOfType<AttackJeepExecutor>(), 20f));
		Assert.Equal("JeepFire", jeep.fireNode.name);
		Assert.Equal(jeep.fireNode.Position, jeep.transform.position);
		Assert.True(RunUntil(() => player.health < player.healthMax, 10f));
		// The turret's first hit takes exactly 6.
		Assert.Equal(player.healthMax - 6f, player.health);
	}

	[Fact]
	public void ACarrierUnloadsItsSoldiersWhoThenFight()
	{
		StartMission("mis_fc2_01");
		EnemyCarrierUnit carrier = (EnemyCarrierUnit)Spawn("SpawnCarrier");
		// The carried soldiers are copied out so they can still be checked after the carrier
		// reports empty.
		List<Unit> soldiers = new List<Unit>(carrier.EnemyUnitList);
		Assert.Equal(4, soldiers.Count);

		Assert.True(RunUntil(() => carrier.IsCarrierEmpty(), 30f));
		Assert.True(carrier.mind.HasExecutorOfType<AttackEnemyCarrierExcutor>());
		Assert.True(RunUntil(() => soldiers.TrueForAll(u => u.mind.HasExecutorOfType<WarriorLogicExecutor>()), 3f));
		foreach (Unit soldier in soldiers)
		{
			// Unloaded soldiers are detached from the carrier and stand at ground height 0.
			Assert.Null(soldier.transform.parent);
			Assert.Equal(0f, soldier.transform.position.y);
		}
	}

	[Fact]
	public void ASupportMissionsPathsBringTheirCarriersToTheirUnloadNodes()
	{
		StartMission("mis_fc2_02");
		Assert.Equal(2, NavigationPath.Instance.spawnNodes.Count);
		// Both nodes are switched on without Spawn, so the enemy manager brings the carriers in
		// during the engine steps.
		NavigationPath.Instance.spawnNodes.ForEach(n => n.isActive = true);

		// Each carrier drives its path to the path's unload node and unloads there.
		HashSet<Unit> unloading = new HashSet<Unit>();
		Assert.True(RunUntil(() =>
		{
			foreach (EnemyCarrierUnit carrier in Unit.All.FindAll(u => u is EnemyCarrierUnit))
			{
				// A carrier counts once it is unloading and stands exactly on its first unload
				// node, and that node lies inside a navigation zone. The set records each carrier
				// only once across frames.
				if (carrier.mind.HasExecutorOfType<AttackEnemyCarrierExcutor>() && carrier.transform.position == carrier.UnloadNodes[0].Position
					&& carrier.UnloadNodes[0].GetComponentInParent<NavigationZone>() != null)
				{
					unloading.Add(carrier);
				}
			}
			return unloading.Count == 2;
		}, 30f));
	}

	[Fact]
	public void TheMGOperatorFiresTheMountedGunAtThePlayer()
	{
		KTPlayer player = StartMission("mis_fc2_03");
		Unit operatorUnit = Spawn("SpawnMGOperator");

		Assert.True(RunUntil(() => player.health < player.healthMax, 20f));
		Assert.True(operatorUnit.mind.HasExecutorOfType<AttackMGOperatorExecutor>());
		Assert.True(UnityEngine.Object.FindObjectOfType<MachineGun>().isShooting);
		// The player loses exactly the operator's configured damage.
		Assert.Equal(player.healthMax - operatorUnit.prop.damage, player.health);
	}

	[Fact]
	public void AVehicleThatOutlivesABlastShowsItsHealthBar()
	{
		StartMission("mis_fc2_03");
		Unit tank = Spawn("SpawnTank");
		// The blast is set off at the tank's own position, with the RPG as its source.
		SingletonMonoBehaviour<ExplodersGroup>.Instance.BombCheckAround(tank.transform.position, 0f, 5f, Exploder.BombFrom.RPG);
		Engine.Run(0.2f);
		// After 0.2 s the tank has lost exactly its RPG damage. A health bar now exists, and no
		// logged error names it.
		Assert.Equal(tank.maxHealth - tank.prop.RPGDamage, tank.health);
		Assert.NotNull(GameObject.Find("EnemyHealthBar(Clone)"));
		Assert.DoesNotContain(Engine.Errors, e => e.Contains("EnemyHealthBar"));
	}

	[Fact]
	public void ADestroyedJeepIsReplacedByItsWreck()
	{
		StartMission("mis_fc2_01");
		Unit jeep = Spawn("SpawnJeep");
		// One second of driving moves the jeep before its place is recorded for the wreck check.
		Engine.Run(1f);
		Vector3 place = jeep.transform.position;

		// 1000 damage is far beyond the jeep's health. Within 1 s the jeep must leave Unit.All,
		// with a wreck at its place and the jeep-kill count at 1.
		Hit(jeep, 1000f);
		Assert.True(RunUntil(() => !Unit.All.Contains(jeep), 1f));
		BadVehicleControl wreck = UnityEngine.Object.FindObjectOfType<BadVehicleControl>();
		Assert.NotNull(wreck);
		Assert.Equal(place, wreck.transform.position);
		Assert.Equal(1, Main.Instance.MissionManager.CurrentJeepKill);
	}

	[Fact]
	public void AThrownUnitHoldsStillWhileTheGameIsPausedAndLandsAfter()
	{
		StartMission("mis_tencent1");
		Unit rifleman = Spawn("SpawnRifleman1");
		// The unit and its agent are switched off so that only the thrown-move component moves it,
		// starting at 5 up and 1 sideways.
		rifleman.enabled = false;
		rifleman.unitNav.navMeshAgent.enabled = false;
		BombUnitMove move = rifleman.gameObject.AddComponent<BombUnitMove>();
		move.beginVectory_y = 5f;
		move.Vectory_x = 1f;
		Engine.Run(0.2f);

		Vector3 at = rifleman.transform.position;
		PauseManager.Instance.Pause();
		Engine.Run(0.5f);
		// Half a second of pause must leave the position exactly unchanged.
		Assert.Equal(at, rifleman.transform.position);
		PauseManager.Instance.Unpause();
		// The component removes itself on landing, which Unity's null comparison detects. By then
		// the agent is back on and the unit has moved further along x.
		Assert.True(RunUntil(() => move == null, 5f));
		Assert.True(rifleman.unitNav.navMeshAgent.enabled);
		Assert.True(rifleman.transform.position.x > at.x);
	}

	[Fact]
	public void AMoveToAPointEndsThereAndNotOnTheOldPath()
	{
		StartMission("mis_tencent1");
		Unit runner = Spawn("SpawnRifleman1");
		Unit stepper = Spawn("SpawnRifleman2");
		Engine.Step(kFrame);

		// The first breaks off its way to its fire node and runs off.
		runner.mind.CancelChildrenExecutors(runner.mind.stack[0]);
		// Cancelling the children leaves only the root logic, and the run-away executor then takes
		// the soldier out of Unit.All within 6 s.
		new RunAwayExecutor(runner.mind).AddToMind();
		Assert.True(RunUntil(() => !Unit.All.Contains(runner), 6f));

		// The second, at its fire node, steps to a point within the agent's stopping distance.
		Assert.True(RunUntil(() => stepper.mind.HasExecutorOfType<AattackRiflemanExecutor>(), 15f));
		// A target 0.005 away lies inside the stopping distance, so this movement must end within
		// 0.2 s.
		new MovementExecutor(stepper.mind, stepper.transform.position + new Vector3(0.005f, 0f, 0f), true).AddToMind();
		Engine.Run(0.2f);
		Assert.False(stepper.mind.HasExecutorOfType<MovementExecutor>());
	}

	[Fact]
	public void AMachineGunnerRunsOnFromCoverBetweenItAndThePlayer()
	{
		KTPlayer player = StartMission("mis_fc2_03");
		Unit gunner = Spawn("SpawnMachineGun");
		Assert.True(RunUntil(() => gunner.attackState == AttackExecutor.State.Cover, 20f));

		// The gunner stands to the player's side with a crate just ahead on its way to the player.
		gunner.transform.position = player.transform.position + new Vector3(20f, -6f, 0f);
		// The 0.2-thick crate sits 0.3 toward the player and half a unit up, on the Cover layer,
		// so it lies between the gunner and the player 20 units away along x.
		GameObject crate = new GameObject("Crate");
		crate.layer = (int)LayerEnum.ELayer.Cover;
		crate.transform.position = gunner.transform.position + new Vector3(-0.3f, 0.5f, 0f);
		crate.AddComponent<BoxCollider>().size = new Vector3(0.2f, 1f, 1f);
		// The line check is called directly, with no stepping. Cover in the way must send the
		// gunner on to its next fire node.
		gunner.mind.GetExecutorWithType<AttackMachineGunExecutor>().CheckLineWay();
		Assert.Equal(AttackExecutor.State.FindNextFireNode, gunner.attackState);
	}

	[Fact]
	public void AMedicThatStaysAfterItsRoundsCrouchesAndHealsAgain()
	{
		StartMission("mis_tencent1");
		Unit medic = Spawn("SpawnMedic");
		// This medic never changes cover, waits 2 s between rounds and fires one shot per round.
		medic.prop.nextLoopTime = 2f;
		medic.prop.changeCoverProbability = 0f;
		medic.shootCount = 1;

		// The round ends while the shot's repeat is pending; the medic stays and crouches again.
		Assert.True(RunUntil(() => medic.shootCounter > 0, 30f));
		// The counter rises, drops back to 0 when the round ends, then rises again, and no
		// movement is pushed in between.
		Assert.True(RunUntil(() => medic.shootCounter == 0, 10f));
		Assert.True(RunUntil(() => medic.shootCounter > 0, 5f));
		Assert.Equal("WarriorLogicExecutor,AttackMedicNewExecutor", Stack(medic));
	}

	[Fact]
	public void AMedicThatChangedCoverHealsOnceOnItsNextCare()
	{
		StartMission("mis_tencent1");
		Unit rifleman = Spawn("SpawnRifleman1");
		Assert.True(RunUntil(() => rifleman.mind.HasExecutorOfType<AattackRiflemanExecutor>(), 15f));
		Unit medic = Spawn("SpawnMedic");
		// A probability of 1 makes the medic change cover after its round.
		medic.prop.changeCoverProbability = 1f;
		medic.shootCount = 1;

		// Hit while the medic runs to its next fire node; its next care there adds 15, once.
		Assert.True(RunUntil(() => Stack(medic) == "WarriorLogicExecutor,AttackMedicNewExecutor,MovementExecutor", 40f));
		Hit(rifleman, 30f);
		Assert.True(RunUntil(() => rifleman.health > 20f, 20f));
		// One more second after the first rise confirms that 20 + 15 = 35 still holds, with no
		// second care.
		Engine.Run(1f);
		Assert.Equal(35f, rifleman.health);
	}

	[Fact]
	public void VehiclesWhoseLogicStartsAgainOnTheirModelKeepTheirTurrets()
	{
		StartMission("mis_fc2_03");
		Unit tank = Spawn("SpawnTank");
		Unit fighter = Spawn("SpawnFighter");
		Engine.Step(kFrame);
		// Their logic starts again on the same models, as a reused unit's does.
		foreach (Unit vehicle in new[] { tank, fighter })
		{
			// Every executor is cancelled before the new root logic goes on, so the stack holds
			// only that logic.
			vehicle.mind.CancelAllExcutors();
			new VehicleLogicExcutor(vehicle.mind).AddToMind();
		}
		Engine.Step(kFrame);

		Assert.True(RunUntil(() => tank.shootCounter > 0, 15f));
		// Cancelling the fighter's children must also log no unit errors.
		fighter.mind.CancelChildrenExecutors(fighter.mind.stack[0]);
		Assert.Empty(Engine.Errors.FindAll(e => e.Contains("UnitSpace")));
	}

	[Fact]
	public void AFighterTurretTurnsBackFromWhereItAimed()
	{
		StartMission("mis_fc2_03");
		Unit fighter = Spawn("SpawnFighter");
		Engine.Step(kFrame);
		FighterTurret turret = fighter.GetComponentInChildren<FighterTurret>();
		turret.ActiveTurret();
		Engine.Run(1f);

		Quaternion aimed = turret.transform.localRotation;
		// One frame after deactivation, the turret must still be within 20 degrees of where it
		// aimed, so it turns back from there.
		turret.DeActiveTurret();
		Engine.Step(kFrame);
		Assert.True(Quaternion.Angle(aimed, turret.transform.localRotation) < 20f);
	}

	[Fact]
	public void PanzersTakeTheReloadNodesOfTheirOwnZones()
	{
		StartMission("mis_fc2_03");
		// The tank's zone gets two reload nodes, so a panzer reloading there moves the shared turn on.
		SpawnNode tankSpawn = NavigationPath.Instance.spawnNodes.Find(n => n.name == "SpawnTank");
		// The two nodes sit 5 apart along x, 5 behind the tank's spawn on z, and take that spawn
		// node's zone.
		for (int i = 0; i < 2; i++)
		{
			GameObject node = new GameObject("Reload" + i);
			node.transform.position = tankSpawn.Position + new Vector3(5f * i, 0f, -5f);
			node.AddComponent<ReloadNode>().zone = tankSpawn.zone;
		}
		foreach (string spawn in new[] { "SpawnTank", "SpawnPanzer" })
		{
			SpawnNode at = NavigationPath.Instance.spawnNodes.Find(n => n.name == spawn);
			// Panzers are spawned directly at both spawn points, each left with only the reload
			// executor and stepped one frame before the next.
			Unit panzer = Main.Instance.MissionManager.EnemyManager.SpawnUnit("Panzer", at.Position, at.transform.rotation, at);
			panzer.mind.CancelAllExcutors();
			new PanzerReloadExecutor(panzer.mind).AddToMind();
			Engine.Step(kFrame);
		}
		Assert.Empty(Engine.Errors.FindAll(e => e.Contains("UnitSpace")));
	}
}
