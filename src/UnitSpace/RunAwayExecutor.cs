using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// The unit leaves the fight: it goes 30 units straight away from the player and is then taken
	/// out of the scene.
	/// </summary>
	public class RunAwayExecutor : Executor
	{
		public const float kRunDistance = 30f;

		public RunAwayExecutor(UnitMind mind) : base(mind)
		{
		}

		public override string GetName()
		{
			return "RunAwayExecutor";
		}

		public override void OnStart()
		{
			Transform unit = _mind.unit.transform;
			Vector3 away = unit.position - SingletonMonoBehaviour<Main>.Instance.Player.transform.position;
			away.y = 0f;
			if (away == Vector3.zero)
			{
				away = unit.forward;
			}
			new MovementExecutor(_mind, unit.position + away.normalized * kRunDistance, true).AddToMind();
		}

		public override void OnChildFinished(ExecutorResult result)
		{
			_mind.unit.RemoveFromScene();
		}
	}
}
