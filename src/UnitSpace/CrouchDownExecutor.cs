using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// The unit turns (to toRot when set, else to the player when asked) and crouches down; it
	/// finishes when the crouch animation ends.
	/// </summary>
	public class CrouchDownExecutor : Executor
	{
		public Quaternion? toRot;
		private bool _lookAtPlayer;

		public CrouchDownExecutor(UnitMind mind, bool lookAtPlayer) : base(mind)
		{
			_lookAtPlayer = lookAtPlayer;
		}

		public override string GetName()
		{
			return "CrouchDownExecutor";
		}

		public override void OnStart()
		{
			if (toRot.HasValue)
			{
				_mind.unit.transform.rotation = toRot.Value;
			}
			else if (_lookAtPlayer)
			{
				_mind.unit.body.LookAtPlayer();
			}
			_activeAnimation = _mind.unit.body.StartCrunchDown();
		}

		public override void OnAnimationComplete(bool isReverse, EAnimation animName)
		{
			if (animName != _activeAnimation)
			{
				return;
			}
			_activeAnimation = EAnimation.None;
			_mind.unit.isCrouch = true;
			Finish(ExecutorResult.OK);
		}
	}
}
