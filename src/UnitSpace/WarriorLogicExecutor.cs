using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// A soldier's root logic: it goes to the best free fire node of its zone and fights there with
	/// the attack executor of its kind. A hit, or a comrade's death, breaks off what it is doing
	/// for a short reaction, after which it takes it up again; a dead soldier falls and is removed
	/// prop.deathRemoveTime seconds later. Civilians and hostages only stand and react.
	/// </summary>
	public class WarriorLogicExecutor : Executor
	{
		private enum WarriorState
		{
			None,
			Moving,
			Attacking,
			Reacting,
			Dead,
			Surrendered,
		}

		private WarriorState _state;
		private WarriorState _resume;
		private bool _straight;

		public WarriorLogicExecutor(UnitMind mind) : base(mind)
		{
		}

		public override string GetName()
		{
			return "WarriorLogicExecutor";
		}

		private Unit unit
		{
			get { return _mind.unit; }
		}

		public override void OnStart()
		{
			if (unit.prop.IsFriend)
			{
				unit.body.PlayAnimation(EAnimation.CivilianIdleStand);
				return;
			}
			MoveToFireNode();
		}

		void MoveToFireNode()
		{
			NavigationNode current = unit.unitNav.currentNode;
			if (unit.fireNode == null && current != null)
			{
				NavNodeManager nodes = SingletonMonoBehaviour<Main>.Instance.NavNodeManager;
				unit.fireNode = nodes.GetUnoccupiedHighestPriorityFireNode(current.Position, current.zone);
				if (unit.fireNode == null)
				{
					foreach (FireNode node in nodes.GetNodesInZone<FireNode>(current.zone))
					{
						if (unit.fireNode == null || Vector3.Distance(current.Position, node.Position) < Vector3.Distance(current.Position, unit.fireNode.Position))
						{
							unit.fireNode = node;
						}
					}
				}
			}
			if (unit.fireNode == null)
			{
				StartAttack();
				return;
			}
			_state = WarriorState.Moving;
			new MovementExecutor(_mind, unit.fireNode, true, !_straight).AddToMind();
		}

		void StartAttack()
		{
			_state = WarriorState.Attacking;
			if (unit.prop.handleTargetType != UnitProp.HandleTargetType.None && unit.targetUnit == null)
			{
				FindTarget();
			}
			CreateAttackExecutor().AddToMind();
		}

		/// <summary>
		/// The nearest living unit named prop.targetUnitName becomes the unit's target (its hostage).
		/// </summary>
		void FindTarget()
		{
			float distance = float.MaxValue;
			foreach (Unit u in Unit.All)
			{
				if (u != unit && !u.isDead && u.data != null && u.data.name == unit.prop.targetUnitName)
				{
					float d = Vector3.Distance(u.transform.position, unit.transform.position);
					if (d < distance)
					{
						distance = d;
						unit.targetUnit = u;
					}
				}
			}
		}

		Executor CreateAttackExecutor()
		{
			switch (unit.prop.type)
			{
				case UnitProp.Type.Sniper:
					return new AttackSniperExecutor(_mind);
				case UnitProp.Type.RocketMan:
					if (unit.prop.rocketManWeapon == UnitProp.RocketManWeapon.Sniper)
					{
						return new AttackSniperRocketManExecutor(_mind);
					}
					return new AttackRocketManExecutor(_mind);
				case UnitProp.Type.Medic:
					if (!string.IsNullOrEmpty(unit.prop.targetUnitName))
					{
						return new AttackMedicExecutor(_mind);
					}
					return new AttackMedicNewExecutor(_mind);
				case UnitProp.Type.RadioMan:
					return new AttackRadioManExecutor(_mind);
				case UnitProp.Type.MGOperator:
					return new AttackMGOperatorExecutor(_mind);
				case UnitProp.Type.MachineGun:
					return new AttackMachineGunExecutor(_mind);
				case UnitProp.Type.ShotGunMan:
					return new AttackShotGunManExecutor(_mind);
			}
			return new AattackRiflemanExecutor(_mind);
		}

		public override void OnChildFinished(ExecutorResult result)
		{
			if (_state == WarriorState.Moving)
			{
				if (result == ExecutorResult.PathNotFound && !_straight)
				{
					_straight = true;
					MoveToFireNode();
					return;
				}
				StartAttack();
			}
			else if (_state == WarriorState.Attacking)
			{
				// A medic's or radio man's round is over: it calls for support and starts another.
				unit.targetUnit = null;
				unit.body.CallDrone();
				StartAttack();
			}
		}

		public override void OnReceiveDamage(HitParams hitParams)
		{
			if (!unit.prop.IsFriend && BeginReaction())
			{
				_activeAnimation = unit.body.Hit();
			}
		}

		/// <summary>
		/// A comrade killed makes a fighting soldier look up and then change cover.
		/// </summary>
		public override void OnSeeUnit(Unit other)
		{
			if (other.isDead && !other.prop.IsFriend && _state == WarriorState.Attacking && !unit.prop.IsFriend && BeginReaction())
			{
				unit.isRun = true;
				_activeAnimation = unit.body.PlayAnimation(EAnimation.Alert1);
			}
		}

		/// <summary>
		/// Breaks off moving or fighting (a reaction already going on just starts again).
		/// </summary>
		bool BeginReaction()
		{
			if (_state == WarriorState.Reacting)
			{
				return true;
			}
			if (_state != WarriorState.Moving && _state != WarriorState.Attacking)
			{
				return false;
			}
			_resume = _state;
			CancelChildren();
			_state = WarriorState.Reacting;
			return true;
		}

		public override void OnAnimationComplete(bool isReverse, EAnimation animName)
		{
			if (animName != _activeAnimation)
			{
				return;
			}
			_activeAnimation = EAnimation.None;
			if (_state == WarriorState.Reacting)
			{
				if (_resume == WarriorState.Moving)
				{
					MoveToFireNode();
				}
				else
				{
					StartAttack();
				}
			}
			else if (_state == WarriorState.Dead)
			{
				unit.RemoveFromScene(unit.prop.deathRemoveTime);
			}
		}

		public override void OnDeath(HitParams hitParams)
		{
			CancelChildren();
			_state = WarriorState.Dead;
			unit.unitNav.Stop();
			if (unit.targetUnit != null && !unit.targetUnit.isDead)
			{
				unit.targetUnit.mind.OnHostageRelease();
			}
			_activeAnimation = unit.body.Die(hitParams.wasExplosion);
		}

		public override void OnExplosionKilled(Unit.ProcessHitCollection phc)
		{
			unit.NotifyExplosion(phc);
		}

		public override void OnSurrender()
		{
			if (_state == WarriorState.Dead || unit.prop.IsFriend)
			{
				return;
			}
			CancelChildren();
			_state = WarriorState.Surrendered;
			unit.unitNav.Stop();
			_activeAnimation = unit.body.PlayAnimation(EAnimation.Surrender1);
		}

		public override void OnTakenAsHostage(string msg)
		{
			if (unit.prop.hostageReaction == UnitProp.HostageReaction.Kneel)
			{
				unit.body.PlayAnimation(EAnimation.HostageKneel);
			}
			else if (unit.prop.hostageReaction == UnitProp.HostageReaction.Pray)
			{
				unit.body.PlayAnimation(EAnimation.HostagePrayDown);
			}
			else
			{
				unit.body.PlayAnimation(EAnimation.HostageCaught);
			}
		}

		public override void OnHostageRelease()
		{
			if (!unit.isDead)
			{
				unit.body.PlayAnimation(EAnimation.HostageRelease);
			}
		}
	}
}
