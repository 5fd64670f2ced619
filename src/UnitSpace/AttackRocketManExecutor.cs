/*
 * Drives a rocket-carrying enemy as a state machine kept in the unit's attackState, advanced
 * mostly by animation completions. The unit crouches, stands, and alternates between firing a
 * rocket and switching to its rifle. With the rifle, it crouches and repeats damaging shots two
 * seconds after each shot animation, until the RPG interval timer stands it up again. After
 * shootCount rockets it seeks a new fire node, swapping the visible weapon, and resumes from
 * SniperCrouch when the path is done. OnTick spawns rockets and applies rifle damage when their
 * delay timers complete.
 */
using System;
using UnityEngine;

namespace UnitSpace
{
	public class AttackRocketManExecutor : AttackExecutor
	{
		public const float kTouchDistance = 0.8f;	
		private MathUtil.InterpFloat _shootFXTimerRPG = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _shootFXTimer = new MathUtil.InterpFloat ();
		private MathUtil.InterpFloat _rotateTimer = new MathUtil.InterpFloat();
		
		private Quaternion _to;  
		private Quaternion _from;
		
		private ManualTimer _shootRPGIntervalTimer = new ManualTimer();
		private ManualTimer _shootIntervalTimer = new ManualTimer();
		
		public AttackRocketManExecutor(UnitMind mind) : base(mind) { 
			// Sets how long the unit stays crouched with the rifle before standing to fire a
			// rocket; for example, nextLoopTime 3 gives 3.01 s.
			_shootInterval = mind.unit.prop.nextLoopTime + 0.01f;
			_shootRPGIntervalTimer.OnTimerFinished = ShootRPGIntervalFinished;
			_shootIntervalTimer.OnTimerFinished = ShootIntervalFinished;
		}
		
		public override void OnStart ()
		{
			Debug.Log("**********************************************************" + _mind.unit.attackState);
			if(_mind.unit.isRun)
			{
				_mind.unit.attackState = State.FindNextFireNode;
			}
			ChooseNextStateAction();
		}
		
		public override string GetName ()
		{
			return "AttackMedicExecutor";
		}
		
		protected override void ChooseNextStateAction ()
		{
			Unit u = _mind.unit;
			State s = u.attackState;
			
			if(s == State.Idle)
			{
				// Crouching is handed to a CrouchDownExecutor added to the mind, and the state is
				// left at CrouchDown for the next call.
				CrouchDownExecutor crouchDown = new CrouchDownExecutor(_mind, false);
				_mind.AddExecutor(crouchDown);
				u.attackState = State.CrouchDown;				
			}
			else if(s ==  State.CrouchDown)
			{
				_mind.unit.isCrouch = true;
				_activeAnimation = u.body.CrouchIdle();
				u.attackState = State.CrouchIdle;
				_mind.unit.transform.LookAt(SingletonMonoBehaviour<Main>.Instance.Player.transform);
			}
			else if(s == State.StandUp)
			{
				// This branch only plays the animation. Its completion chooses a rocket shot if
				// body.isFirst is set, and otherwise a weapon change.
				_activeAnimation = _mind.unit.body.StartStandUp();
			}
			else if(s == State.ShootRPG)
			{
				_mind.unit.transform.LookAt(SingletonMonoBehaviour<Main>.Instance.Player.transform);
				_activeAnimation = _mind.unit.body.StartShootingRocketPose();
				_shootFXTimerRPG.Set(0);
				// The rocket itself is spawned in OnTick 0.2 s into the pose.
				_shootFXTimerRPG.InterpTo(1, 0.2f);
			}
			else if(s == State.FindNextFireNode)
			{				
				// Finding a node swaps the visible weapon the same way ChangeWeapon does, but
				// without its animation. Failing to find one performs a full weapon change
				// instead.
				bool isFind = _mind.unit.body.FindNextFireNode();
				if(!isFind)
				{
					_mind.unit.attackState = State.ChangeWeapon;		
					ChooseNextStateAction();
				}
				else if(_mind.unit.body.RPG.activeSelf)
				{
					_mind.unit.body.weapon.SetActive(true);
					_mind.unit.body.RPG.SetActive(false);
				}
				else
				{
					_mind.unit.body.weapon.SetActive(false);
					_mind.unit.body.RPG.SetActive(true);
					EnemyShootWarn.Creat(EnemyShootWarn.WarnType.RPG);//图片警告
				}
				_mind.unit.shootCounter = 0;//子弹填充量置为0
				_mind.unit.body.CallDrone();
			}
			else if(s == State.Shoot)
			{
				// This is a crouched rifle shot; its damage follows in OnTick 0.5 s later.
				_activeAnimation = _mind.unit.body.StartShootingPoseCrouch();
				_shootFXTimer.Set(0);
				_shootFXTimer.InterpTo(1, 0.5f);
			}
			else if(s == State.ChangeWeapon)
			{
				_activeAnimation = _mind.unit.body.ChangeWeapon();
				if(_mind.unit.body.RPG.activeSelf)
				{
					_mind.unit.body.weapon.SetActive(true);
					_mind.unit.body.RPG.SetActive(false);
				}
				else
				{
					_mind.unit.body.weapon.SetActive(false);
					_mind.unit.body.RPG.SetActive(true);
					EnemyShootWarn.Creat(EnemyShootWarn.WarnType.RPG);//图片警告
				}
			}
			else if(_mind.unit.attackState == State.SniperCrouch)
			{

				_mind.unit.transform.LookAt(SingletonMonoBehaviour<Main>.Instance.Player.transform);
				_activeAnimation = u.body.StartCrunchDown();
				// This timer sets the length of the rifle phase. When it fires,
				// ShootRPGIntervalFinished stands the unit up whatever the rifle loop is doing.
				_shootRPGIntervalTimer.Start(_shootInterval);
			}
			else
			{
				// Any state without its own branch restarts from CrouchDown.
				_mind.unit.attackState = State.CrouchDown;				
				ChooseNextStateAction();			
			}
			Debug.Log("medic atk state = " + _mind.unit.attackState);
		}
		
		public override void OnTick (float deltaTimeSec)
		{
			if(!_shootFXTimerRPG.IsDone())
			{
				_shootFXTimerRPG.Update(deltaTimeSec);
				if(_shootFXTimerRPG.IsDone())
				{
					// Clones the child found by name on the unit at that child's world position
					// and rotation. The copy gets an RPGBullet aimed at local point (0, 1.5, 0) of
					// the player's current node.
					GameObject rpg = GameObjectExtensions.FindChildByName(_mind.unit.gameObject, "Rpg_dan");
					GameObject go = UnityEngine.Object.Instantiate (rpg) as GameObject;
					go.transform.position = rpg.transform.position;
					go.transform.eulerAngles = rpg.transform.eulerAngles;
					
					RPGBullet rpgBullet = go.AddComponent<RPGBullet>();
					rpgBullet.Init(SingletonMonoBehaviour<Main>.Instance.Player.currentNode.transform.TransformPoint(0, 1.5f, 0));
					rpgBullet.setPlayer(SingletonMonoBehaviour<Main>.Instance.Player.currentNode, _mind.unit);
					// Clearing isFirst makes later StandUp completions go to ChangeWeapon instead
					// of straight to a rocket shot.
					_mind.unit.body.isFirst = false;
					
				}
			}
			
			
			if(!_shootFXTimer.IsDone())
			{
				_shootFXTimer.Update(deltaTimeSec);
				if(_shootFXTimer.IsDone())
				{	
					// The state check drops the damage if the unit left Shoot during the 0.5 s
					// delay.
					if(_mind.unit.attackState == State.Shoot)
					{
						SingletonMonoBehaviour<Main>.Instance.Player.TakeDamage(new KTPlayer.HitSummary { unit = _mind.unit }, _mind.unit.prop.secondDamage);
						_mind.unit.body.ShootEffect();	
					}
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
			
			_shootRPGIntervalTimer.Update(deltaTimeSec);
			_shootIntervalTimer.Update(deltaTimeSec);
		}
		
		private void ShootRPGIntervalFinished()
		{
			_mind.unit.attackState = State.StandUp;
			ChooseNextStateAction();
		}
		
		private void ShootIntervalFinished()
		{
			// A wait that ends after the state has moved on, for example to StandUp, is ignored.
			if(_mind.unit.attackState == State.Shoot)
			{
				ChooseNextStateAction();
			}
		}
		
		public override void OnPathComplete ()
		{
				_mind.unit.body.FindNextFireNodeFinish();
				_mind.unit.attackState = State.SniperCrouch;
				ChooseNextStateAction();
		}
		
		private bool TryShoot()
		{
			_activeAnimation = _mind.unit.body.MedicCrouchIdle();
			return true;
		}
		
		public override void OnAnimationComplete(bool isReverse, EAnimation animName)
		{
			if(_activeAnimation != animName)
			{
				return;
			}
			if(_mind.unit.attackState == State.CrouchIdle)
			{
				_mind.unit.attackState = State.StandUp;
				ChooseNextStateAction();
			}
			else if(_mind.unit.attackState == State.StandUp)
			{
				if(_mind.unit.body.isFirst)
				{
					_mind.unit.attackState = State.ShootRPG;
					EnemyShootWarn.Creat(EnemyShootWarn.WarnType.RPG);//图片警告
				}
				else
				{
					_mind.unit.attackState = State.ChangeWeapon;
				}
				ChooseNextStateAction();
			}
			else if(_mind.unit.attackState == State.ChangeWeapon)
			{
				// After a change, holding the rifle leads to SniperCrouch and the rifle loop,
				// while holding the rocket leads to another rocket shot.
				if(_mind.unit.body.RPG.activeSelf == false)
				{
					_mind.unit.attackState = State.SniperCrouch;
				}
				else
				{
					_mind.unit.attackState = State.ShootRPG;
				}
				ChooseNextStateAction();
			}
			else if(_mind.unit.attackState == State.SniperCrouch)
			{				
				_mind.unit.attackState = State.Shoot;
				ChooseNextStateAction();			
			}			
			else if(_mind.unit.attackState == State.Shoot)
			{
				// Sets a fixed two-second pause between crouched rifle shots.
				_shootIntervalTimer.Start(2);
			
			}
			else if(_mind.unit.attackState == State.ShootRPG)
			{
				// For example, with shootCount 2 the first rocket leads to ChangeWeapon, and the
				// second resets the counter and seeks a new fire node.
				_mind.unit.shootCounter ++;
				if(_mind.unit.shootCounter >= _mind.unit.shootCount)
				{
					_mind.unit.attackState = State.FindNextFireNode;
					_mind.unit.shootCounter = 0;
				}
				else{
					_mind.unit.attackState = State.ChangeWeapon;	
				}
				ChooseNextStateAction();
			}
		}
		
		private void RotateToPlayer()
		{
			Vector3 dir = SingletonMonoBehaviour<KTPlayerCamera>.Instance.transform.position - _mind.unit.gameObject.transform.position;
			dir.y = 0;
			
			_to = Quaternion.LookRotation(dir);
			_from = _mind.unit.gameObject.transform.rotation;
			float cost = Quaternion.Angle(_from,_to) / _mind.unit.prop.anglurSpeed;
			_rotateTimer.InterpTo(1.0f,cost);
		}
		
		private void OnRotateFinish()
		{
		}
	}
}
