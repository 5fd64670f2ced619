using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// A unit's model: the parts the executors use (weapon, rocket launcher, dagger, laser sight,
	/// bones) and the animation playing. Each animation but the walking and driving loops lasts
	/// clipLength seconds at speed 1 and then tells the mind it is complete.
	/// </summary>
	public class UnitBody : MonoBehaviour
	{
		public float clipLength = 1f;
		public GameObject weapon;
		public GameObject RPG;
		public GameObject dagger;
		public LineRenderer laserLine;
		public GameObject laserDot;
		public Transform muzzleSlot;
		public Transform bipTransform;
		public Transform headNubTransform;
		/// <summary>
		/// Set until the unit's first shot of its first kind (a sniper's first shot, a rocket
		/// man's first rocket).
		/// </summary>
		public bool isFirst = true;

		private Unit m_unit;
		private EAnimation m_animation = EAnimation.None;
		private float m_left;
		private bool m_reverse;
		private Unit m_drone;

		public EAnimation currentAnimation
		{
			get { return m_animation; }
		}

		public void Init(Unit unit)
		{
			m_unit = unit;
			bipTransform = Find("Bip001", transform);
			headNubTransform = Find("Head", bipTransform);
			Transform slot = TransformUtil.FindTransformRecursive(transform, "Weapon");
			if (weapon == null && slot != null && slot.childCount > 0)
			{
				weapon = slot.GetChild(0).gameObject;
			}
			if (RPG == null) RPG = gameObject.FindChildByName("RPG");
			if (dagger == null) dagger = gameObject.FindChildByName("Dagger");
			if (laserLine == null) laserLine = GetComponentInChildren<LineRenderer>();
			if (laserDot == null) laserDot = gameObject.FindChildByName("LaserDot");
			muzzleSlot = Find("Muzzle", weapon != null ? weapon.transform : transform);
		}

		Transform Find(string name, Transform fallback)
		{
			Transform found = TransformUtil.FindTransformRecursive(transform, name);
			return found != null ? found : fallback;
		}

		void Update()
		{
			if (m_animation == EAnimation.None || IsLoop(m_animation))
			{
				return;
			}
			m_left -= Time.deltaTime;
			if (m_left <= 0f)
			{
				EAnimation done = m_animation;
				m_animation = EAnimation.None;
				if (m_unit.mind != null)
				{
					m_unit.mind.OnAnimationComplete(m_reverse, done);
				}
			}
		}

		static bool IsLoop(EAnimation anim)
		{
			switch (anim)
			{
				case EAnimation.Walk1: case EAnimation.Walk2: case EAnimation.Walk3: case EAnimation.Walk4:
				case EAnimation.Run1: case EAnimation.Run2: case EAnimation.Run3: case EAnimation.WoundedRun:
				case EAnimation.RocketRun: case EAnimation.MachineRun: case EAnimation.MachineWalk: case EAnimation.ShotGunRun:
				case EAnimation.TankMove: case EAnimation.JeepMove: case EAnimation.PanzerMove: case EAnimation.EnemyCarrierMove:
				case EAnimation.CopterMove: case EAnimation.FighterFly: case EAnimation.DroneFly: case EAnimation.HoldJeep:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Starts anim in place of the one playing (whose end is then never told).
		/// </summary>
		public EAnimation PlayAnimation(EAnimation anim, float speed = 1f, bool isReverse = false)
		{
			m_animation = anim;
			m_left = clipLength / speed;
			m_reverse = isReverse;
			return anim;
		}

		public void StopAnimation()
		{
			m_animation = EAnimation.None;
		}

		public EAnimation Idle() { return PlayAnimation(EAnimation.Idle); }
		public EAnimation Walk() { return PlayAnimation(EAnimation.Walk1); }
		public EAnimation CrouchIdle() { return PlayAnimation(EAnimation.CrouchIdle); }
		public EAnimation MedicCrouchIdle() { return PlayAnimation(EAnimation.MedicCrouchFidgets); }
		public EAnimation RadioCrouchFidgets() { return PlayAnimation(EAnimation.RadioCrouchFidgets); }
		public EAnimation StartStandUp() { return PlayAnimation(EAnimation.StandUp); }
		public EAnimation StartCrunchDown() { return PlayAnimation(EAnimation.CrouchDown); }
		public EAnimation StartShootingPose() { return PlayAnimation(EAnimation.ShootPoseStand); }
		public EAnimation StartShootingPoseCrouch() { return PlayAnimation(EAnimation.ShootPoseCrouch); }
		public EAnimation StartShootingRocketPose() { return PlayAnimation(EAnimation.RocketShoot); }
		public EAnimation StartShootingMachinePose() { return PlayAnimation(EAnimation.MachineIdle); }
		public EAnimation WalkShootingMachinePose() { return PlayAnimation(EAnimation.MachineWalk); }
		public EAnimation PutUpGunCrouch() { return PlayAnimation(EAnimation.PutUpGunCrouch); }
		public EAnimation PutUpGunStand() { return PlayAnimation(EAnimation.PutUpGunStand); }
		public EAnimation AimCrouchCycle() { return PlayAnimation(EAnimation.AimCrouch); }
		public EAnimation AimStandCycle() { return PlayAnimation(EAnimation.AimStand); }
		public EAnimation TakeHostage() { return PlayAnimation(EAnimation.GuardTakeHostage); }
		public EAnimation ChangeWeapon() { return PlayAnimation(EAnimation.ChangeWeapon); }
		public EAnimation HideToSquat() { return PlayAnimation(EAnimation.HideToSquat); }
		public EAnimation SquatToHide() { return PlayAnimation(EAnimation.SquatToHide); }
		public EAnimation HideIdel() { return PlayAnimation(EAnimation.HideIdel); }
		public EAnimation SquatToHideIdle() { return PlayAnimation(EAnimation.SquatToHideIdle); }
		public EAnimation ShotGunReload() { return PlayAnimation(EAnimation.ShotGunReload); }
		public EAnimation MGPreAttack() { return PlayAnimation(EAnimation.MGOperatorKillingStart); }
		public EAnimation MGAttackCycle() { return PlayAnimation(EAnimation.MGOperatorKillingIdle); }
		public EAnimation CoverJump() { return PlayAnimation(EAnimation.CoverJump); }

		public EAnimation Hit()
		{
			return PlayAnimation(m_unit.isCrouch ? EAnimation.HitCrouch : EAnimation.HitIdle);
		}

		public EAnimation Die(bool wasExplosion)
		{
			if (wasExplosion)
			{
				return PlayAnimation(EAnimation.ExplosionDeath1 + Random.Range(0, 3));
			}
			return PlayAnimation(EAnimation.Death1 + Random.Range(0, 5));
		}

		/// <summary>
		/// The moving loop of the unit's kind: a soldier runs, a vehicle drives, an aircraft flies.
		/// </summary>
		public EAnimation Run()
		{
			switch (m_unit.prop.type)
			{
				case UnitProp.Type.MachineGun: return PlayAnimation(EAnimation.MachineRun);
				case UnitProp.Type.ShotGunMan: return PlayAnimation(EAnimation.ShotGunRun);
				case UnitProp.Type.RocketMan: return PlayAnimation(EAnimation.RocketRun);
				case UnitProp.Type.TankTest: return PlayAnimation(EAnimation.TankMove);
				case UnitProp.Type.EnemyCarrier: return PlayAnimation(EAnimation.EnemyCarrierMove);
				case UnitProp.Type.Jeep: return PlayAnimation(EAnimation.JeepMove);
				case UnitProp.Type.Panzer: return PlayAnimation(EAnimation.PanzerMove);
				case UnitProp.Type.Helicopter: return PlayAnimation(EAnimation.CopterMove);
				case UnitProp.Type.Fighter: return PlayAnimation(EAnimation.FighterFly);
				case UnitProp.Type.Drone: return PlayAnimation(EAnimation.DroneFly);
			}
			return PlayAnimation(EAnimation.Run1);
		}

		/// <summary>
		/// The muzzle flash: the weapon's MuzzleFlash object shows for a tenth of a second.
		/// </summary>
		public void ShootEffect()
		{
			GameObject flash = gameObject.FindChildByName("MuzzleFlash");
			if (flash != null)
			{
				flash.SetActive(true);
				CancelInvoke("HideFlash");
				Invoke("HideFlash", 0.1f);
			}
		}

		void HideFlash()
		{
			GameObject flash = gameObject.FindChildByName("MuzzleFlash");
			if (flash != null)
			{
				flash.SetActive(false);
			}
		}

		/// <summary>
		/// Turns the unit (about the vertical only) to face the player.
		/// </summary>
		public void LookAtPlayer()
		{
			Vector3 target = SingletonMonoBehaviour<Main>.Instance.Player.transform.position;
			target.y = transform.position.y;
			if (target != transform.position)
			{
				transform.LookAt(target);
			}
		}

		public void TurnBodyToPlayer()
		{
			LookAtPlayer();
		}

		/// <summary>
		/// With the chance prop.changeCoverProbability, the unit runs on to the best free fire node
		/// of its zone (true, also while it is already on its way); false keeps it where it is.
		/// </summary>
		public bool FindNextFireNode()
		{
			if (m_unit.mind.HasExecutorOfType<MovementExecutor>())
			{
				return true;
			}
			if (Random.value >= m_unit.prop.changeCoverProbability)
			{
				m_unit.isRun = false;
				return false;
			}
			int zone = m_unit.fireNode != null ? m_unit.fireNode.zone : m_unit.unitNav.currentNode.zone;
			FireNode node = SingletonMonoBehaviour<Main>.Instance.NavNodeManager.GetUnoccupiedHighestPriorityFireNode(transform.position, zone);
			if (node == null)
			{
				m_unit.isRun = false;
				return false;
			}
			m_unit.fireNode = node;
			m_unit.isRun = true;
			m_unit.isCrouch = false;
			new MovementExecutor(m_unit.mind, node, true).AddToMind();
			return true;
		}

		/// <summary>
		/// Arrived at the new fire node: the unit stands still there again.
		/// </summary>
		public void FindNextFireNodeFinish()
		{
			m_unit.isRun = false;
			if (m_unit.unitNav.navMeshAgent != null)
			{
				m_unit.unitNav.navMeshAgent.enabled = false;
			}
		}

		/// <summary>
		/// A unit whose data names a drone calls one in, one at a time: it comes out 3 units above
		/// the unit.
		/// </summary>
		public void CallDrone()
		{
			if (string.IsNullOrEmpty(m_unit.prop.drone) || (m_drone != null && !m_drone.isDead))
			{
				return;
			}
			m_drone = SingletonMonoBehaviour<Main>.Instance.MissionManager.EnemyManager.SpawnUnit(m_unit.prop.drone, transform.position + Vector3.up * 3f, transform.rotation, null);
		}
	}
}
