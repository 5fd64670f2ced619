/*
 * Runs one unload stop for an enemy carrier and then decides whether it makes another trip or
 * leaves. OnStart resets the phase and calls ChooseNextStateAction, which stops the body
 * animation. The next OnTick unloads the enemies and advances to WaitingForNextRound, where the
 * wait is either skipped or timed by the first unload node's WaitingTime. When the wait ends,
 * TransportCounter goes up by one, the nav mesh agent is re-enabled, and IsTransportationTerminate
 * decides whether a RunAwayExecutor or an EnemyCarrierReloadExcutor is added.
 */
using UnityEngine;

using UnitSpace;

namespace UnitSpace
{
	public class AttackEnemyCarrierExcutor : AttackExecutor
	{
		EnemyCarrierUnit unit;
		MathUtil.InterpFloat _waitingTimer = new MathUtil.InterpFloat();
		
		private EnemyCarrierExtraState m_ECExtraState = EnemyCarrierExtraState.None;
		private enum EnemyCarrierExtraState
		{
			None,
			Unload,
			WaitingForNextRound,
		};

		public AttackEnemyCarrierExcutor (UnitMind mind) : base(mind)
		{
			unit = (EnemyCarrierUnit) mind.unit;
		}
		
		
		public override string GetName()
		{
			return "AttackEnemyCarrierExcutor";
		}
		
		public override void	OnStart()
		{
			base.OnStart();
			
			m_ECExtraState = EnemyCarrierExtraState.None;
			ChooseNextStateAction();
		}

		protected override void ChooseNextStateAction ()
		{
			if(m_ECExtraState == EnemyCarrierExtraState.None)
			{
				m_ECExtraState = EnemyCarrierExtraState.Unload;

				unit.body.StopAnimation();

			}else if(m_ECExtraState == EnemyCarrierExtraState.Unload)
			{
				m_ECExtraState = EnemyCarrierExtraState.WaitingForNextRound;
				// A WaitingTime of zero or less goes on at once, with the same steps OnTick runs
				// when the timer ends.
				if(unit.UnloadNodes[0].WaitingTime <= 0)
				{
					Debug.Log("go for next round!");
					unit.TransportCounter ++;

					_mind.unit.unitNav.navMeshAgent.enabled = true;
					
					if(unit.IsTransportationTerminate())
					{
						CancelChildren();
						Executor executor = new RunAwayExecutor(_mind);
						executor.AddToMind();
					}else {
						_mind.CancelChildrenExecutors(this);
						Executor executor = new EnemyCarrierReloadExcutor(_mind);
						executor.AddToMind();
					}

				}else {
					_waitingTimer.Set(0);
					_waitingTimer.InterpTo(1f, unit.UnloadNodes[0].WaitingTime);
				}
			}
		}

		public override void	OnTick(float deltaTimeSec)
		{
			if(m_ECExtraState == EnemyCarrierExtraState.None)
			{
				return;		
			}
			else if(m_ECExtraState == EnemyCarrierExtraState.WaitingForNextRound)
			{
				// The timer only advances while the carrier is empty, so the wait counts from the
				// moment the last enemy has left.
				if(unit.IsCarrierEmpty() && !_waitingTimer.IsDone()){
					_waitingTimer.Update(deltaTimeSec);
					if(_waitingTimer.IsDone())
					{
						Debug.Log("go for next round!");
						unit.TransportCounter ++;
						
						_mind.unit.unitNav.navMeshAgent.enabled = true;
						
						if(unit.IsTransportationTerminate())
						{
							CancelChildren();
							Executor executor = new RunAwayExecutor(_mind);
							executor.AddToMind();
						}else {
							_mind.CancelChildrenExecutors(this);
							Executor executor = new EnemyCarrierReloadExcutor(_mind);
							executor.AddToMind();
						}	
					}
				}
			}
			else if(m_ECExtraState == EnemyCarrierExtraState.Unload)
			{
				// Unload lasts exactly one tick, since ChooseNextStateAction moves straight on to
				// WaitingForNextRound.
				unit.UnloadEnemies();
				ChooseNextStateAction();
			}

		}
	}
}
