using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// Takes the unit to a node or a point, running or walking, and finishes when it is there
	/// (PathNotFound when it can't get there). With usePriorityQueue the unit goes to a node along
	/// the shortest way through the linked nodes, else straight.
	/// </summary>
	public class MovementExecutor : Executor
	{
		private NavigationNode _node;
		private Vector3 _to;
		private bool _runFast;
		private bool _usePriorityQueue;
		private bool _moving;
		private EAnimation _loop;

		public MovementExecutor(UnitMind mind, NavigationNode node, bool runFast = false, bool usePriorityQueue = false, bool avoidCars = false) : base(mind)
		{
			_node = node;
			_runFast = runFast;
			_usePriorityQueue = usePriorityQueue;
		}

		public MovementExecutor(UnitMind mind, Vector3 to, bool runFast) : base(mind)
		{
			_to = to;
			_runFast = runFast;
		}

		public override string GetName()
		{
			return "MovementExecutor";
		}

		public override void OnStart()
		{
			UnitNavi nav = _mind.unit.unitNav;
			if (nav.navMeshAgent != null)
			{
				nav.navMeshAgent.enabled = true;
			}
			UnitMoveType type = _runFast ? UnitMoveType.Run : UnitMoveType.Walk;
			bool found;
			if (_node == null)
			{
				found = nav.MoveTo(_to, type);
			}
			else if (_usePriorityQueue)
			{
				found = nav.MovePathTo(_node, type);
			}
			else
			{
				found = nav.MoveTo(_node, type);
			}
			if (!found)
			{
				Finish(ExecutorResult.PathNotFound);
				return;
			}
			_moving = true;
			_loop = _runFast || !_mind.unit.prop.IsHuman ? _mind.unit.body.Run() : _mind.unit.body.Walk();
		}

		public override void OnPathComplete()
		{
			if (!_moving)
			{
				return;
			}
			_moving = false;
			StopLoop();
			Finish(ExecutorResult.OK);
		}

		public override void OnCancel()
		{
			if (_moving)
			{
				_moving = false;
				StopLoop();
				_mind.unit.unitNav.Stop();
			}
		}

		void StopLoop()
		{
			if (_mind.unit.body.currentAnimation == _loop)
			{
				_mind.unit.body.StopAnimation();
			}
		}
	}
}
