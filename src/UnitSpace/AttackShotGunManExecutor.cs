/*
 * Drives a shotgun enemy through a repeating cover cycle kept in the unit's attackState: squat,
 * reload, hide, rise, wait, fire one shot, then seek a new fire node or start over.
 * ChooseNextStateAction sets each animation and the state that its completion will handle.
 * OnAnimationComplete, the hide counter in OnTick and the shot-wait timer call it back, and each
 * call first turns the unit to face the player.
 */
using UnityEngine;

namespace UnitSpace
{
	public class AttackShotGunManExecutor : AttackExecutor
	{
		private float hideIdelTime = 4.5f;
		private float hideWaitTime = 5.0f;	
		private float shootWaitTime = 1.0f;
		private MathUtil.InterpFloat _shootFXTimer = new MathUtil.InterpFloat ();
		private MathUtil.InterpFloat _shootWaitTimer = new MathUtil.InterpFloat ();
		
		public AttackShotGunManExecutor(UnitMind mind) : base(mind) 
		{			
			// The hide counter starts 0.5 s short of the wait, so the first hide lasts only 0.5 s.
			// For example, nextLoopTime 5 gives 4.5, and later hides, counted from 0, last 5 s;
			// below 0.5 the counter starts at 0.
			hideWaitTime = _mind.unit.prop.nextLoopTime;
			hideIdelTime = hideWaitTime - 0.5f;
			if (hideIdelTime < 0) {
				hideIdelTime = 0;	
			}
		}

		
		public override void OnStart ()
		{
			ChooseNextStateAction();
		}
		
		public override string GetName ()
		{
			return "AttackShotGunManExecutor";
		}
		
		public override void OnTick(float deltaTimeSec)
		{
			base.OnTick(deltaTimeSec);
			
			if(_mind.unit.attackState == State.HideIdel)
			{
				// Time adds up only while hiding. Reaching hideWaitTime resets the counter and
				// starts the rise toward the player.
				hideIdelTime += deltaTimeSec;
				if(hideIdelTime >= hideWaitTime)
				{
					hideIdelTime = 0;
					_mind.unit.attackState = State.HideToSquat;
					_activeAnimation = _mind.unit.body.HideToSquat();
					_mind.unit.transform.LookAt(SingletonMonoBehaviour<Main>.Instance.Player.transform.position);
				}
			}
			if(!_shootFXTimer.IsDone())
			{
				_shootFXTimer.Update(deltaTimeSec);
				if(_shootFXTimer.IsDone())
				{
					SingletonMonoBehaviour<Main>.Instance.Player.TakeDamage(new KTPlayer.HitSummary { unit = _mind.unit }, 0);
					_mind.unit.body.ShootEffect();
				}
			}
			if(!_shootWaitTimer.IsDone())
			{
				_shootWaitTimer.Update(deltaTimeSec);
				if(_shootWaitTimer.IsDone())
				{
					ChooseNextStateAction();
				}
			}
		}
		
		public override void OnCancel ()
		{
			base.OnCancel();
		}
		
		protected override void ChooseNextStateAction ()
		{
			_mind.unit.transform.LookAt(SingletonMonoBehaviour<Main>.Instance.Player.transform);
			if(_mind.unit.attackState == State.Idle)
			{
				//第一次进入走这里，不射击,继续
				_mind.unit.attackState = State.ShotGunReload;
				// The stored state runs one step ahead of the animation: ShotGunReload is stored
				// while the squat-to-hide animation plays, and its completion starts the reload.
				_activeAnimation = _mind.unit.body.SquatToHideIdle();
			}
			else if(_mind.unit.attackState == State.ShotGunReload)
			{
				_mind.unit.attackState = State.SquatToHide;
				_activeAnimation = _mind.unit.body.ShotGunReload();
			}
			else if(_mind.unit.attackState == State.SquatToHide)
			{
				
				_mind.unit.attackState = State.HideIdel;
				_activeAnimation = _mind.unit.body.HideIdel();
			}
			else if(_mind.unit.attackState == State.HideToSquat)
			{
				
				_mind.unit.attackState = State.Shoot;
				_activeAnimation = _mind.unit.body.StartShootingPose();
				_shootFXTimer.Set(0);
				// The single shot's damage and effect land in OnTick 0.1 s later.
				_shootFXTimer.InterpTo(1,0.1f);
			}
			else if(_mind.unit.attackState == State.Shoot)
			{
				_mind.unit.attackState = State.FindNextFireNode;
				ChooseNextStateAction();
			}
			else if(_mind.unit.attackState == State.FindNextFireNode)
			{
				bool isFind = _mind.unit.body.FindNextFireNode();
				if(!isFind)
				{
					// With no new node, the cycle restarts from Idle at once.
					_mind.unit.attackState = State.Idle;
					ChooseNextStateAction();
				}
			
			}
			
		}
		
		public override void OnPathComplete ()
		{
					_mind.unit.attackState = State.Idle;
					_mind.unit.body.FindNextFireNodeFinish();
		}
		
		public override void OnAnimationComplete(bool isReverse, EAnimation animName)
		{
			if(_activeAnimation != animName)
			{
				return;
			}
			if(_mind.unit.attackState == AttackExecutor.State.ShotGunReload)
			{
				ChooseNextStateAction();
			}
			else if(_mind.unit.attackState == AttackExecutor.State.SquatToHide)
			{
				ChooseNextStateAction();
			}
			else if(_mind.unit.attackState == State.HideToSquat)
			{
				// Rising is followed by a pause of shootWaitTime (1 s) before the Shoot step.
				_shootWaitTimer.Set(0);
				_shootWaitTimer.InterpTo(1, shootWaitTime);
			}
			else if(_mind.unit.attackState == AttackExecutor.State.Shoot)
			{
				ChooseNextStateAction();
			}
		}
	}
}
