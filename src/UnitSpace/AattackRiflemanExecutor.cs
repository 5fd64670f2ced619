/*
 * Drives a rifle-carrying enemy through its attack as a state machine kept in the unit's
 * attackState. ChooseNextStateAction acts on the current state and sets the next one. It is called
 * again from animation completions, the rotation and shot-interval timers, and its own recursion.
 * A live target makes the unit hold or aim at a hostage until a kill timer runs out. Otherwise the
 * unit fires bursts at the player, then seeks a new fire node or hides before shooting again.
 * OnTick advances every timer and applies each shot's damage shortly after the shot starts.
 */
using UnityEngine;

namespace UnitSpace
{
	public class AattackRiflemanExecutor : AttackExecutor
	{
		private Quaternion _to;  
		private Quaternion _from;
		/// <summary>
		/// Runs to 1 over handleTargetExpireTime once a hostage is held or aimed at; when it
		/// finishes, OnKillHosTimeFinish shoots the hostage.
		/// </summary>
		private MathUtil.InterpFloat _killHosTimer = new MathUtil.InterpFloat();   
		
		private MathUtil.InterpFloat _rotateTimer = new MathUtil.InterpFloat();

		private MathUtil.InterpFloat _shootFXTimer = new MathUtil.InterpFloat ();
		private ManualTimer _shootIntervalTimer = new ManualTimer();
		
		public AattackRiflemanExecutor (UnitMind mind) : base(mind) { 
			// This is the wait after each shot animation ends before the next shot; for example,
			// nextLoopTime 1.5 gives 1.51 s. ShootIntervalFinished then forces state Shoot and
			// fires again.
			_shootInterval = mind.unit.prop.nextLoopTime + 0.01f;
			_shootIntervalTimer.OnTimerFinished = ShootIntervalFinished;
		}
		
		
		public override void OnStart ()
		{
			// A unit that is already running skips cover and goes straight to finding the next
			// fire node, but the stance below is still chosen from its current fire node.
			if(_mind.unit.isRun)
			{
				_mind.unit.attackState = AttackExecutor.State.FindNextFireNode;
			}
			if (!_mind.unit.fireNode.IsFracturedBreak ())
			{
				_mind.unit.prop.shootType = UnitProp.ShootType.Stand;	
			}
			else
			{
				_mind.unit.prop.shootType = UnitProp.ShootType.Crouch;
			}
			ChooseNextStateAction();
		}
		
		public override void OnCancel ()
		{
			
		}
		
		public override string GetName ()
		{
			return "AattackRiflemanExecutor";
		}
		
		/// <summary>
		/// Each branch leaves the state that the next call will handle. Branches that call
		/// themselves chain several states in one call; the rest wait for an animation, a timer or
		/// a path to call back.
		/// </summary>
		protected override void ChooseNextStateAction ()
		{
			if(_mind.unit.attackState == State.Idle)
			{
				_mind.unit.attackState = State.Cover;
				ChooseNextStateAction();
			}
			else if(_mind.unit.attackState == State.Cover)//掩护状态
			{
				if(_mind.unit.targetUnit != null && !_mind.unit.targetUnit.isDead)
				{
					//进行人质射击
					if(_mind.unit.prop.handleTargetType == UnitProp.HandleTargetType.Holding)
					{
						//持有人质状态
						if(_mind.unit.body.weapon != null)
							_mind.unit.body.weapon.SetActive(false);
						if(_mind.unit.body.dagger != null)
							_mind.unit.body.dagger.SetActive(true);
						_activeAnimation = _mind.unit.body.TakeHostage();
						Unit hostage = _mind.unit.targetUnit;
						// Faces the camera and then turns 20 degrees further about the vertical
						// axis while holding the hostage.
						_mind.unit.gameObject.transform.rotation = Quaternion.LookRotation(SingletonMonoBehaviour<KTPlayerCamera>.Instance.transform.position - _mind.unit.gameObject.transform.position);
						_mind.unit.gameObject.transform.Rotate(Vector3.up, -20);
						hostage.mind.OnTakenAsHostage("hold");
						_killHosTimer.InterpTo(1,_mind.unit.prop.handleTargetExpireTime);
						_mind.unit.attackState = State.TakeHostage;
					}
					else
					{
						_mind.unit.gameObject.transform.rotation = Quaternion.LookRotation(_mind.unit.targetUnit.gameObject.transform.position - _mind.unit.gameObject.transform.position);
						_activeAnimation = EAnimation.GuardStandTakeAim;
						_mind.unit.body.PlayAnimation(_activeAnimation);
						_mind.unit.targetUnit.mind.OnTakenAsHostage("aim");
						_killHosTimer.InterpTo(1,_mind.unit.prop.handleTargetExpireTime);
						_mind.unit.attackState = State.AimHostage;
					}
				}
				else
				{
					if(_mind.unit.prop.shootType == UnitProp.ShootType.Stand)
					{
						//朝主角射击状态
						_mind.unit.isCrouch = false;
						// The state is set to Shoot before the turn ends. OnRotateFinish calls
						// back here, and the Shoot branch then fires the first shot.
						RotateToPlayer();
						_mind.unit.attackState = State.Shoot;
					}
					else if (_mind.unit.prop.shootType == UnitProp.ShootType.Crouch)
					{
						_mind.unit.body.LookAtPlayer();
						_mind.unit.attackState = State.CrouchDown;
						_activeAnimation = _mind.unit.body.StartCrunchDown();		
					}
				}
			}
			else if(_mind.unit.attackState == State.CrouchDown)//下蹲状态
			{
				_mind.unit.isCrouch = true;
				_mind.unit.body.TurnBodyToPlayer();
				_mind.unit.attackState = State.Shoot;
				ChooseNextStateAction();
			}
			else if(_mind.unit.attackState == State.Aiming)
			{
				 // Aiming falls through to Shoot. If the burst is already used up, the recursive
				 // call fails TryShoot again and moves on to FindNextFireNode.
				 _mind.unit.attackState = State.Shoot;
				if(!TryShoot())
				{
					ChooseNextStateAction();
				}
				
			}
			else if(_mind.unit.attackState == State.Shoot)
			{
				if(!TryShoot())
				{
					
					_mind.unit.attackState = State.FindNextFireNode;
					ChooseNextStateAction();

				}
			}
			else if(_mind.unit.attackState == State.TakeHostage)
			{
				// This branch runs again on each completion of the hostage animation. The hold
				// loops while the hostage lives and drops to an idle stand after it dies.
				if(_mind.unit.targetUnit != null && !_mind.unit.targetUnit.isDead)
				{
					_activeAnimation = _mind.unit.body.TakeHostage();
				}
				else
				{
					_mind.unit.body.PlayAnimation(EAnimation.CivilianIdleStand);
					_activeAnimation = EAnimation.CivilianIdleStand;
				}
			}
			else if (_mind.unit.attackState == State.AimHostage)
			{
				_activeAnimation = EAnimation.GuardStandTakeAim;
				_mind.unit.body.PlayAnimation(_activeAnimation);
				
			}
			else if(_mind.unit.attackState == State.FindNextFireNode)
			{
				// On success the unit is left to walk the path, and OnPathComplete picks up;
				// shootCounter is cleared in both cases, on failure before the next round.
				bool isFind = _mind.unit.body.FindNextFireNode();
				if(!isFind)
				{
					// With no node found, a unit that has been hit hides first (SquatToHide,
					// HideIdel, HideToSquat, then Shoot); otherwise it starts a new burst at once.
					if(_mind.unit.hasHit)
					{
						_mind.unit.attackState = State.SquatToHide;
					}
					else
					{
						_mind.unit.attackState = State.Shoot;		
					}
					_mind.unit.shootCounter = 0;//子弹填充量置为0
					ChooseNextStateAction();
				}
				else
				{
					_mind.unit.shootCounter = 0;//子弹填充量置为0
				}
				_mind.unit.body.CallDrone();
			}
			else if(_mind.unit.attackState == State.SquatToHide)
			{
				// Each hide step sets its animation and the following state, and advances when
				// that animation completes. HideToSquat clears hasHit, so the next failed search
				// shoots instead of hiding.
				_activeAnimation = _mind.unit.body.SquatToHide();
				_mind.unit.attackState = State.HideIdel;
			}
			else if(_mind.unit.attackState == State.HideIdel)
			{
				_activeAnimation = _mind.unit.body.HideIdel();
				_mind.unit.attackState = State.HideToSquat;
			}
			else if(_mind.unit.attackState == State.HideToSquat)
			{
				_activeAnimation = _mind.unit.body.HideToSquat();
				_mind.unit.attackState = State.Shoot;
				_mind.unit.hasHit = false;
			}
		}
		
		/// <summary>
		/// Completions of any animation other than the one last started here are ignored. In Shoot
		/// state the next shot waits for the interval timer instead of firing at once.
		/// </summary>
		public override void OnAnimationComplete(bool isReverse, EAnimation animName)
		{
			if(_activeAnimation != animName)
			{
				return;
			}
			if(_mind.unit.attackState == State.Shoot)
			{
				_shootIntervalTimer.Start(_shootInterval);
			}
			else
			{
				ChooseNextStateAction();
			}
		}
		
		private bool TryShoot()
		{
			if(_mind.unit.shootCounter < _mind.unit.shootCount)
			{
				_mind.unit.body.LookAtPlayer();

				if(_mind.unit.prop.shootType == UnitProp.ShootType.Crouch)
				{
					_activeAnimation = _mind.unit.body.StartShootingPose();
				}
				else
				{
					_activeAnimation = _mind.unit.body.StartShootingPose();
				}
				_shootFXTimer.Set(0);
				_shootFXTimer.InterpTo(1, 0.1f);
				_mind.unit.shootCounter ++;
				return true;
			}
			else
			{
				return false;
			}
		}
		
		
		private void ShootIntervalFinished()
		{			
			_mind.unit.attackState = State.Shoot;
			ChooseNextStateAction();
		}
		
		public override void OnPathComplete ()
		{
				if (!_mind.unit.fireNode.IsFracturedBreak ())
				{
					_mind.unit.prop.shootType = UnitProp.ShootType.Stand;	
				}
				else
				{
					_mind.unit.prop.shootType = UnitProp.ShootType.Crouch;
				}
				_mind.unit.body.FindNextFireNodeFinish ();
				_mind.unit.attackState = State.SquatToHide;
				_mind.unit.body.LookAtPlayer ();
		}

		/// <summary>
		/// Per tick, the order is shot damage, the hostage kill timer, rotation, the dead-hostage
		/// check, and then the shot interval, whose callback may start a new shot in the same tick.
		/// </summary>
		public override void OnTick (float deltaTimeSec)
		{
			base.OnTick (deltaTimeSec);
			if(!_shootFXTimer.IsDone())
			{
				_shootFXTimer.Update(deltaTimeSec);
				if(_shootFXTimer.IsDone())
				{
					SingletonMonoBehaviour<Main>.Instance.Player.TakeDamage(new KTPlayer.HitSummary() { damage = 10, unit = _mind.unit }, 0);
					_mind.unit.body.ShootEffect();
				}
			}
			
			if(!_killHosTimer.IsDone())
			{
				_killHosTimer.Update(deltaTimeSec);
				if(_killHosTimer.IsDone())
				{
					OnKillHosTimeFinish();
				}
			}

			
			if(!_rotateTimer.IsDone())
			{
				_rotateTimer.Update(deltaTimeSec);
				 _mind.unit.gameObject.transform.rotation= Quaternion.Lerp(_from, _to, _rotateTimer.Get());
				if( _rotateTimer.IsDone())
				{
					OnRotateFinish();
				}
			}
			
			// While holding a hostage who has died, the idle stand is replayed every tick until
			// _activeAnimation becomes CivilianIdleStand.
			if(_mind.unit.attackState == State.TakeHostage&&_mind.unit.targetUnit != null && _mind.unit.targetUnit.isDead)
			{
				
				if(_activeAnimation != EAnimation.CivilianIdleStand)
				{
					_mind.unit.body.PlayAnimation(EAnimation.CivilianIdleStand);
				}	
			}
			_shootIntervalTimer.Update(deltaTimeSec);
		}
		
		private void OnKillHosTimeFinish()
		{
			if(_mind.unit.targetUnit == null || _mind.unit.targetUnit.isDead)
				return;
			Weapon.Projectile.SimulationResults[] results;
			Transform torsoTransform = _mind.unit.targetUnit.body.bipTransform;
			Vector3 muzzleDirection = _mind.unit.targetUnit.gameObject.transform.forward;
			// Starts 10 units behind the hostage's torso along the hostage's facing and simulates
			// a default projectile forward through it. The first result goes to NotifyHit with
			// float.MaxValue.
			Vector3 origin = torsoTransform.position - muzzleDirection*10 ;
			Weapon.Projectile.Simulate(Weapon.ProjectileData.DefaultData, origin, muzzleDirection, out results);		
			Unit.ProcessHitCollection collection = new Unit.ProcessHitCollection();
			_mind.unit.targetUnit.NotifyHit(results[0], float.MaxValue, SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig("QuinnOsprey"), collection);	
		}
		
		private void RotateToPlayer()
		{
			Vector3 dir = SingletonMonoBehaviour<KTPlayerCamera>.Instance.transform.position - _mind.unit.gameObject.transform.position;
			dir.y = 0;
			
			_to = Quaternion.LookRotation(dir);
			_from = _mind.unit.gameObject.transform.rotation;
			// Turn time in seconds is the angle divided by anglurSpeed; for example, 90 degrees at
			// 180 per second takes 0.5 s.
			float cost = Quaternion.Angle(_from,_to) / _mind.unit.prop.anglurSpeed;
			_rotateTimer.InterpTo(1.0f,cost);
		}
		
		private void OnRotateFinish()
		{
			ChooseNextStateAction();
		}
	}
}
