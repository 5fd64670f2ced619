/*
 * Drives a carrier copter through one drop-off run. It turns to match the rotation of its current
 * navigation node, lowers one rope per carried enemy and unloads them. It then waits, retracts the
 * ropes and adds a RunAwayExecutor. The phase is held in m_copterState: OnTick animates the active
 * phase with its timer, and when that timer finishes it calls ChooseNextStateAction, which
 * switches to the next phase and sets up that phase's timer. StartFixDirection must run first, and
 * OnStart does this, because it is the only place that leaves the None phase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnitSpace;

namespace UnitSpace
{
	public class AttackCopterExecutor : AttackExecutor
	{
		/// <summary>
		/// Current phase; None makes both OnTick and ChooseNextStateAction do nothing.
		/// </summary>
		private CopterAttackState m_copterState;
		private EnemyCarrierUnit unit;
		
		private float m_disToGround;
		/// <summary>
		/// Length covered by a rope at a local y scale of 1; dividing the ground distance by it
		/// gives the scale needed to reach the ground.
		/// </summary>
		private float m_ropeLength;

		private List<GameObject> m_ropes = new List<GameObject>();
		private MathUtil.InterpFloat _rotateTimer = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _dropOffRopeTimer = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _waitingTimer = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _fixDirectionTimer = new MathUtil.InterpFloat();
		
		private Vector3 _ropeScaleFrom;
		private Vector3 _ropeScaleTo;

		private Quaternion _From;
		private Quaternion _To;
		
		enum CopterAttackState
		{
			None,
			FixDirection,
			DropOffRopes,
			WaitingToLeave,
		};
		
		public AttackCopterExecutor (UnitMind mind) : base(mind)
		{
			unit = (EnemyCarrierUnit)_mind.unit;
		}
		
		public override string	GetName()
		{
			return "AttackCopterExecutor";
		}
		
		public override void	OnStart()
		{
			StartFixDirection();
		}

		/// <summary>
		/// Advances one phase per call and runs the entry work of the new phase; from
		/// WaitingToLeave it instead flattens every rope back to a y scale of 0.01, cancels this
		/// executor's children and adds a RunAwayExecutor.
		/// </summary>
		protected override void ChooseNextStateAction ()
		{
			if(m_copterState == CopterAttackState.None){
				return;
			}
			else if(m_copterState == CopterAttackState.FixDirection){
				m_copterState = CopterAttackState.DropOffRopes;
				DropOffRopes();
			}
			else if(m_copterState == CopterAttackState.DropOffRopes){
				m_copterState = CopterAttackState.WaitingToLeave;
				_waitingTimer.Set(0);
				// The wait lasts 3 seconds, but OnTick only advances it while the carrier is
				// empty.
				_waitingTimer.InterpTo(1f, 3);
			}
			else if(m_copterState == CopterAttackState.WaitingToLeave){
				for(int i = 0; i < m_ropes.Count; i ++){
					GameObject go = m_ropes[i];
					go.transform.localScale = new Vector3(1.0f, 0.01f, 1.0f);
				}
				
				CancelChildren();
				Executor executor = new RunAwayExecutor(_mind);
				executor.AddToMind();
			}
		}

		public override void	OnTick(float deltaTimeSec)
		{
			if(m_copterState == CopterAttackState.None){
				return;
			}
			else if(m_copterState == CopterAttackState.FixDirection){
				if(!_fixDirectionTimer.IsDone()){
					_fixDirectionTimer.Update(deltaTimeSec);
					unit.transform.rotation = Quaternion.Slerp(_From, _To, _fixDirectionTimer.Get());
					
					if(_fixDirectionTimer.IsDone()){
						ChooseNextStateAction();
					}
				}
			}
			else if(m_copterState == CopterAttackState.DropOffRopes){
				if(!_dropOffRopeTimer.IsDone()){
					_dropOffRopeTimer.Update(deltaTimeSec);
					for (int i = 0; i < m_ropes.Count; i ++){
						GameObject go = m_ropes[i];
						go.transform.localScale = Vector3.Lerp(_ropeScaleFrom, _ropeScaleTo, _dropOffRopeTimer.Get());
					}
					if(_dropOffRopeTimer.IsDone()){
						unit.UnloadEnemies();
						ChooseNextStateAction();
					}
				}
			}
			else if(m_copterState == CopterAttackState.WaitingToLeave && unit.IsCarrierEmpty()){
				if(!_waitingTimer.IsDone()){
					_waitingTimer.Update(deltaTimeSec);
					if(_waitingTimer.IsDone())
					{
						ChooseNextStateAction();
					}
				}
			}
		}
		
		void StartFixDirection()
		{
			m_copterState = CopterAttackState.FixDirection;
			_fixDirectionTimer.Set(0);
			_fixDirectionTimer.InterpTo(1f, 1f);
			
			_From = unit.transform.rotation;
			_To = unit.unitNav.currentNode.transform.rotation;
			// Already facing the right way: skip the turn and go straight to dropping ropes.
			if(_From == _To){
				ChooseNextStateAction();
				return;
			}
		}
		

		void DropOffRopes()
		{
			GameObject ropePrefab = Resources.Load<GameObject>("Units/Vehicle/Rope");
			
			// Each rope starts at its enemy's position and facing, parented to the copter so it
			// moves with it, and almost flat so it can grow downward.
			for(int i = 0; i < unit.EnemyUnitList.Count; i ++){
				GameObject go = UnityEngine.Object.Instantiate(ropePrefab) as GameObject;
				go.transform.parent = unit.transform;
				go.transform.localScale = new Vector3(1.0f, 0.01f, 1.0f);
				go.transform.position = unit.EnemyUnitList[i].transform.position;
				go.transform.forward = unit.EnemyUnitList[i].transform.forward;
				m_ropes.Add(go);
			}
			
			_dropOffRopeTimer.Set(0);
			_dropOffRopeTimer.InterpTo(1f, 0.8f);
			
			RaycastHit hit;
			// Casts straight down up to 50 units; on a miss m_disToGround keeps its previous
			// value, which is 0 on a first run.
			if (Physics.Raycast (unit.transform.position, Vector3.up * -1, out hit, 50)){
				m_disToGround = hit.distance;
			}
			m_ropeLength = 6;
			
			_ropeScaleFrom = new Vector3(1.0f, 0.01f, 1.0f);
			
			// For example, a hit 9 units below with m_ropeLength 6 gives a target y scale of 1.5,
			// reached over the 0.8 second drop timer.
			_ropeScaleTo = new Vector3(1, m_disToGround / m_ropeLength, 1);
			
			for(int i = 0; i < unit.EnemyUnitList.Count; i ++){
				
				// Shifts each carried enemy by a small fixed local offset before the unload that
				// follows once the ropes reach full length.
				unit.EnemyUnitList[i].transform.localPosition += new Vector3(-0.009f, 0.0f, 0.25f);
			}
		}
	}
}
