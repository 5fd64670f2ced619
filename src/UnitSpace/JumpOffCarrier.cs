using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// A soldier jumps off a carrier to the ground: to the carrier's GroundPointSet point
	/// groundIndex, else beside the carrier. Once down (the move and the jump animation over) he
	/// fights as a warrior from the carrier's node.
	/// </summary>
	public class JumpOffCarrier : Executor
	{
		private EnemyCarrierUnit _carrier;
		private int _groundIndex;
		protected Vector3 _from;
		protected Vector3 _to;
		private NavigationNode _node;
		private MathUtil.InterpFloat _move = new MathUtil.InterpFloat();
		private bool _animDone;
		private bool _landAnimPlayed;

		public JumpOffCarrier(UnitMind mind, EnemyCarrierUnit carrier, int groundIndex) : base(mind)
		{
			_carrier = carrier;
			_groundIndex = groundIndex;
			_node = carrier.unitNav.currentNode;
		}

		public override string GetName()
		{
			return GetType().Name;
		}

		protected virtual EAnimation JumpAnimation()
		{
			return EAnimation.EnemyJump;
		}

		/// <summary>
		/// Played once down, before he fights; None for none.
		/// </summary>
		protected virtual EAnimation LandAnimation()
		{
			return EAnimation.None;
		}

		protected virtual Vector3 LandingPoint()
		{
			Transform unit = _mind.unit.transform;
			GameObject points = _carrier == null ? null : _carrier.gameObject.FindChildByName("GroundPointSet");
			if (points != null && _groundIndex < points.transform.childCount)
			{
				return points.transform.GetChild(_groundIndex).position;
			}
			Vector3 centre = _carrier == null ? unit.position - unit.forward : _carrier.transform.position;
			Vector3 side = unit.position - centre;
			side.y = 0f;
			Vector3 point = unit.position + side.normalized * 1.5f;
			point.y = centre.y;
			return point;
		}

		/// <summary>
		/// Seconds the move from _from to _to takes (both are set when it is asked).
		/// </summary>
		protected virtual float MoveTime()
		{
			return _mind.unit.body.clipLength;
		}

		public override void OnStart()
		{
			_from = _mind.unit.transform.position;
			_to = LandingPoint();
			_move.Set(0f);
			_move.InterpTo(1f, MoveTime());
			_activeAnimation = _mind.unit.body.PlayAnimation(JumpAnimation());
		}

		public override void OnTick(float deltaTimeSec)
		{
			if (!_move.IsDone())
			{
				_move.Update(deltaTimeSec);
				_mind.unit.transform.position = Vector3.Lerp(_from, _to, _move.Get());
				TryLand();
			}
		}

		public override void OnAnimationComplete(bool isReverse, EAnimation animName)
		{
			if (animName != _activeAnimation)
			{
				return;
			}
			if (_mind.unit.isDead)
			{
				_mind.unit.RemoveFromScene(_mind.unit.prop.deathRemoveTime);
				return;
			}
			_animDone = true;
			TryLand();
		}

		/// <summary>
		/// Killed on the way down, he falls on and is removed.
		/// </summary>
		public override void OnDeath(HitParams hitParams)
		{
			_activeAnimation = _mind.unit.body.Die(hitParams.wasExplosion);
		}

		void TryLand()
		{
			if (!_move.IsDone() || !_animDone || _mind.unit.isDead)
			{
				return;
			}
			if (!_landAnimPlayed && LandAnimation() != EAnimation.None)
			{
				_landAnimPlayed = true;
				_animDone = false;
				_activeAnimation = _mind.unit.body.PlayAnimation(LandAnimation());
				return;
			}
			_mind.unit.transform.position = _to;
			_mind.unit.unitNav.currentNode = _node;
			_mind.CancelAllExcutors();
			new WarriorLogicExecutor(_mind).AddToMind();
		}
	}
}
