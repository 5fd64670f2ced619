/*
 * Flies a fighter along a chain of navigation nodes and performs each node's action on arrival.
 * OnStart attaches or reuses the turret and missile emitter components, finds the DroneBirth child
 * and starts the first move. Each MovementExecutor child reports back through OnChildFinished,
 * which chooses the action from the type of the current node. Path nodes lead straight on to the
 * next move. Stay, fire, missile and drone nodes start a float with their waiting time and,
 * depending on the node, fire missiles, start or stop the turret, or release drones. OnTick
 * animates the float and moves on when its time runs out.
 */
using System;
using UnityEngine;

namespace UnitSpace
{
	public class FighterWarTimeExecutor : Executor
	{
		private MathUtil.InterpFloat _stayTimer = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _fixDirectionTimer = new MathUtil.InterpFloat();

		private Quaternion _From;
		private Quaternion _To;

		/// <summary>
		/// Float is the only state OnTick animates; in Move and None it does nothing.
		/// </summary>
		private FighterState m_fighterState;
		private FighterTurret m_scrTurret;
		private FighterMissileEmitter m_scrMissileEmitter;
		private GameObject m_objDroneBirth;

		enum FighterState
		{
			None,
			Float,
			Move,
		}
		public FighterWarTimeExecutor(UnitMind mind) : base(mind)
		{
			
		}
		
		public override string GetName()
		{
			return "FighterWarTimeExecutor";
		}
		
		/// <summary>
		/// Stops both weapons when this executor is cancelled.
		/// </summary>
		public override void	OnCancel()
		{
			m_scrTurret.DeActiveTurret();
			m_scrMissileEmitter.DeactiveEmitter();
		}

		public override Color GetColor()
		{		
			return Color.red;
		}
		
		public override void OnStart()
		{
			GameObject go = _mind.unit.gameObject.FindChildByName("Turret");
			if(go != null)
			{
				// The components are added and initialised only when missing; one already
				// attached is reused.
				m_scrTurret = go.GetComponent<FighterTurret>();
				if(m_scrTurret ==null){
					m_scrTurret = go.AddComponent<FighterTurret>();
					m_scrTurret.init(_mind.unit);
				}
			}
			else{
				Debug.Log("no Turret");
			}

			m_scrMissileEmitter = _mind.unit.gameObject.GetComponent<FighterMissileEmitter>();
			if(m_scrMissileEmitter == null){
				m_scrMissileEmitter = _mind.unit.gameObject.AddComponent<FighterMissileEmitter>();
				m_scrMissileEmitter.init(_mind.unit);
			}

			m_objDroneBirth = _mind.unit.gameObject.FindChildByName("DroneBirth");

			GotoNextNode();
		}

		public override void OnTick(float deltaTimeSec)
		{
			if(m_fighterState == FighterState.None)
				return;
			if(m_fighterState == FighterState.Float)
			{
				if(!_stayTimer.IsDone()){
					_stayTimer.Update(deltaTimeSec);
					
					// The cast requires the current node to be an AirCraftNode.
					AirCraftNode aircraft_node = (AirCraftNode)_mind.unit.unitNav.currentNode;
					// elapsed is in seconds, so the bob has an amplitude of 0.5 units and a period
					// of 2 seconds; for example, at elapsed 0.5 the height is 0.5 above the node's
					// y.
					float elapsed = _stayTimer.Get() * aircraft_node.WaitingTime;
					_mind.unit.transform.position = new Vector3(_mind.unit.transform.position.x,
					                                            aircraft_node.Position.y + 0.5f * Mathf.Sin(Mathf.PI * elapsed ),
					                                            _mind.unit.transform.position.z);

					if(_stayTimer.IsDone()){
						GotoNextNode();
					}
				}
				// The 0.6 second turn to the node's rotation runs alongside the bob.
				if(!_fixDirectionTimer.IsDone()){
					_fixDirectionTimer.Update(deltaTimeSec);
					_mind.unit.transform.rotation = Quaternion.Slerp(_From, _To, _fixDirectionTimer.Get());
				}
			}
		}
		
		
		public override void OnChildFinished(ExecutorResult result)
		{
			
			if (result == ExecutorResult.PathNotFound)
			{
				Debug.Log("PathNotFound");
				return;
			}
			
			NavigationNode currentNode = _mind.unit.unitNav.currentNode;
			
			PathNode pathNode = currentNode as PathNode;
			if (pathNode != null)
			{
				GotoNextNode();
				return;
			}
			
			FighterStayNode fighterStayNode = currentNode as FighterStayNode;
			if (fighterStayNode != null)
			{
				StartFloat(fighterStayNode.WaitingTime );
				// Stay nodes fire missiles only when flagged to.
				if(fighterStayNode.isFireMissiles)
				{
					m_scrMissileEmitter.ActiveEmitter(fighterStayNode.missiles_times);
				}

				// Arriving at the stay node with NodeIndex 1 also starts the turret's return turn.
				if(fighterStayNode.NodeIndex == 1)
				{
					m_scrTurret.DeActiveTurret();
				}
				return;
			}
			
			FighterFireNode fighterFireNode = currentNode as FighterFireNode;
			if(fighterFireNode != null)
			{
				StartFloat(fighterFireNode.WaitingTime );
				m_scrTurret.ActiveTurret();

				return;
			}
			
			FighterMissileNode fighterMissileNode = currentNode as FighterMissileNode;
			if(fighterMissileNode != null)
			{
				StartFloat(fighterMissileNode.WaitingTime );
				
				m_scrMissileEmitter.ActiveEmitter(fighterMissileNode.missile_times);
				return;
			}

			FighterDroneNode fighterDroneNode = currentNode as FighterDroneNode;
			if(fighterDroneNode != null)
			{
				StartFloat(fighterDroneNode.WaitingTime );

				ReleaseDrones();
				return;
			}
		}

		void StartFloat(float float_time){
			m_fighterState = FighterState.Float;
			// A zero or negative time goes on at once; GotoNextNode then sets Move, so the turn
			// set up below is not animated.
			if(float_time <= 0)
			{
				GotoNextNode();
			}
			else {
				ResetStayTimer(float_time);
			}
			
			_fixDirectionTimer.Set(0);
			_fixDirectionTimer.InterpTo(1f,  0.6f);
			
			_From = _mind.unit.transform.rotation;
			_To = _mind.unit.unitNav.currentNode.transform.rotation;
		}

		void GotoNextNode()
		{
			NavigationNode currentNode = _mind.unit.unitNav.currentNode;
			// Always follows the first linked node; with no links it only logs, and the fighter
			// stays in its current state.
			if(currentNode.linkedNodes.Count>0){
				Executor executor = new MovementExecutor(_mind, currentNode.linkedNodes[0], true, true, false);
				executor.AddToMind();
				m_fighterState = FighterState.Move;
			}else
			{
				UnityEngine.Debug.Log("NextNodeNotFound");
			}
		}
		
		void ResetStayTimer(float time){
			_stayTimer.Set(0);
			_stayTimer.InterpTo(1f, time);
		}

		void ReleaseDrones(){
			FighterDroneNode droneNode = (FighterDroneNode)_mind.unit.unitNav.currentNode;

			// Spawns drone_num drones from the unit pool, all of the unit type the node names; a
			// null from the pool is skipped.
			for (int i = 0; i < droneNode.drone_num; i ++) {

				Debug.Log ("generate a drone");
				UnitData data = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetUnitData(droneNode.drone);
				GameObject go = SingletonMonoBehaviour<Main>.Instance.MissionManager.EnemyManager.unitPool.GetUnitCharacter(data.unitAssetData);
				
				if(go!=null){
					Unit unit = go.GetComponent<Unit>();
					if(unit == null){
						unit = go.AddComponent<Unit>();
					}
					unit.Init(data, null,null);
					go.transform.position = m_objDroneBirth.transform.position;
					// Random.Range with float arguments gives an angle in radians from 0 to 2 pi,
					// so each drone starts at DroneBirth facing a random horizontal direction.
					float _angle = UnityEngine.Random.Range(0, 2 * Mathf.PI);
					go.transform.forward = new Vector3(Mathf.Cos(_angle), 0, Mathf.Sin(_angle));

					// Clears whatever executors the pooled unit carried before giving it a
					// VehicleLogicExcutor.
					unit.mind.CancelAllExcutors();
					Executor executor = new VehicleLogicExcutor(unit.mind);
					executor.AddToMind();
				}
			}
		}
		
	}
}
