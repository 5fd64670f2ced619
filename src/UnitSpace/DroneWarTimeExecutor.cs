/*
 * Keeps a drone harassing the player. It flies to a random point around a random drone node, turns
 * to face the player's node, then floats back and forth sideways, damaging the player every
 * nextLoopTime seconds while floating. When a MovementExecutor child finishes, OnChildFinished
 * picks the next step from m_state. OnTick animates the turn and then starts the next sideways
 * move. OnTick also watches the player's current node and, about a second after it changes,
 * cancels the children and picks a new fire point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnitSpace
{
	public class DroneWarTimeExecutor : Executor
	{		
		private MathUtil.InterpFloat _fixDirectionTimer = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _fireTimer = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _waitToChangeTimer = new MathUtil.InterpFloat();
		
		private DroneState 	m_state;
		/// <summary>
		/// Player node last seen; a change to it starts the relocation delay.
		/// </summary>
		private KTNode 		m_stayNode;
		/// <summary>
		/// Centre of the sideways float; the moves go 2 units to the right or left of it.
		/// </summary>
		private Vector3 	m_targetPosition;
		private Quaternion 	_From;
		private Quaternion 	_To;
		/// <summary>
		/// Chooses the float direction after a turn: 0 or 1 go right, 2 goes left. It starts at 0,
		/// so the first float goes right, and each arrival flips it, giving a right, turn, left,
		/// turn, right cycle.
		/// </summary>
		private int			pos_id;

		enum DroneState
		{
			DS_None,
			DS_Find_Node,
			DS_Rotate,
			DS_Float_Left,
			DS_Float_Right,
		};
		
		public DroneWarTimeExecutor(UnitMind mind) : base(mind)
		{

		}
		
		public override string GetName()
		{
			return "DroneWarTimeExecutor";
		}
		
		public override Color GetColor()
		{			
			return Color.red;
		}
		
		public override void OnStart()
		{
			m_stayNode = SingletonMonoBehaviour<Main>.Instance.Player.currentNode;
			GoToFirePoint();

			_fireTimer.Set(0);
			_fireTimer.InterpTo(1f, _mind.unit.prop.nextLoopTime);
		}

		public override void OnTick(float deltaTimeSec)
		{
			if (m_stayNode != SingletonMonoBehaviour<Main>.Instance.Player.currentNode)
			{
				m_stayNode = SingletonMonoBehaviour<Main>.Instance.Player.currentNode;
				_waitToChangeTimer.Set(0);
				// A random 0.8 to 1.2 second delay before moving.
				_waitToChangeTimer.InterpTo(1f, UnityEngine.Random.Range(0.8f, 1.2f));
			}
			if (!_waitToChangeTimer.IsDone())
			{
				_waitToChangeTimer.Update(deltaTimeSec);
				if (_waitToChangeTimer.IsDone())
				{
					GoToFirePoint();
					return;
				}
			}

			if (m_state == DroneState.DS_Rotate)
			{
				if (!_fixDirectionTimer.IsDone())
				{
					_fixDirectionTimer.Update(deltaTimeSec);
					_mind.unit.transform.rotation = Quaternion.Slerp(_From, _To, _fixDirectionTimer.Get());
					if (_fixDirectionTimer.IsDone())
					{
						if (pos_id == 0 || pos_id == 1)
						{
							MoveToRight();
						}
						else
						{					
							MoveToLeft();
						}
					}
				}	
			}
			else if (m_state == DroneState.DS_Float_Right || m_state == DroneState.DS_Float_Left)
			{
				// The fire timer only runs during the float states, so it pauses during travel and
				// turns and resumes from where it stopped.
				if (!_fireTimer.IsDone())
				{
					_fireTimer.Update(deltaTimeSec);
					if (_fireTimer.IsDone())
					{
						// Each shot deals a fixed 10 damage and then restarts the fire timer.
						SingletonMonoBehaviour<Main>.Instance.Player.TakeDamage(new KTPlayer.HitSummary() {
								unit = _mind.unit,
								damage = 10},0);
						_mind.unit.body.ShootEffect();
						_fireTimer.Set(0);
						_fireTimer.InterpTo(1f, _mind.unit.prop.nextLoopTime);
					}
				}
			}
		}
		
		private void GoToFirePoint()
		{
			//使用 MovementExecutor 移动到开枪的坐标
			CancelChildren();

			m_state = DroneState.DS_Find_Node;
			_mind.unit.unitNav.SetMovementSpeed(UnitMoveType.Run);
			
			List<DroneNode> dnodes = SingletonMonoBehaviour<NavigationPath>.Instance.droneNodes;
			// Random.Range with int arguments excludes the upper bound, so the index is between 0
			// and Count minus 1.
			DroneNode dNode = dnodes[Mathf.CeilToInt(UnityEngine.Random.Range(0, dnodes.Count))];
			
			//计算随机点坐标
			float angle = UnityEngine.Random.Range(0, 360) * Mathf.PI / 180;
			// Random point on a horizontal circle of Radius around the node, raised by up to
			// Height. For example, Radius 3 and an angle of 90 degrees leave x unchanged and add 3
			// to z.
			m_targetPosition = new Vector3( dNode.Position.x + dNode.Radius * Mathf.Cos(angle), dNode.Position.y + UnityEngine.Random.Range(0f, dNode.Height), dNode.Position.z + dNode.Radius * Mathf.Sin(angle));

			Executor executor = new MovementExecutor(_mind, m_targetPosition, true);
			executor.AddToMind();
		}
				
		public override void OnChildFinished(ExecutorResult result)
		{
			// On PathNotFound the state is left as it is, so no new move or turn starts from here
			// until the player's node changes and a new fire point is chosen.
			if (result == ExecutorResult.PathNotFound)
			{
				UnityEngine.Debug.Log("PathNotFound");
				return;
			}
			if (m_state == DroneState.DS_Find_Node)
			{
				RotateToPlayer();
			}
			else if (m_state == DroneState.DS_Float_Right)
			{
				pos_id = 2;
				RotateToPlayer();
			}
			else if (m_state == DroneState.DS_Float_Left)
			{
				pos_id = 1;
				RotateToPlayer();
			}
		}
		
		private void RotateToPlayer()
		{
			m_state = DroneState.DS_Rotate;

			_fixDirectionTimer.Set(0);
			_fixDirectionTimer.InterpTo(1f, 0.4f);
			
			_From = _mind.unit.transform.rotation;
			Vector3 vec = SingletonMonoBehaviour<Main>.Instance.Player.currentNode.transform.position - _mind.unit.transform.position;
			// Zeroing y limits the turn to a yaw about the vertical axis, so the drone does not
			// tilt toward the player.
			vec.y = 0.0f;
			_To = Quaternion.LookRotation(vec);
		}
		
		private void MoveToRight()
		{
			m_state = DroneState.DS_Float_Right;

			// Uses the drone's right axis after the turn, so the offset is sideways relative to
			// the direction of the player.
			Vector3 vec = m_targetPosition + 2f*_mind.unit.transform.right;
			_mind.unit.unitNav.SetMovementSpeed(UnitMoveType.Walk);
			Executor executor = new MovementExecutor(_mind, vec, true);
			executor.AddToMind();
		}
		
		private void MoveToLeft()
		{
			m_state = DroneState.DS_Float_Left;

			Vector3 vec = m_targetPosition - 2f*_mind.unit.transform.right;
			_mind.unit.unitNav.SetMovementSpeed(UnitMoveType.Walk);
			Executor executor = new MovementExecutor(_mind, vec, true);
			executor.AddToMind();
		}

	}
}
