using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// One task on a unit's mind stack. An executor starts (OnStart) on the first tick after it is
	/// put on the stack, then ticks every frame; the mind hands it every event. Finish takes it off
	/// the stack and tells the executor below it.
	/// </summary>
	public class Executor
	{
		protected UnitMind _mind;
		protected EAnimation _activeAnimation = EAnimation.None;
		private bool _started;

		public Executor(UnitMind mind)
		{
			_mind = mind;
		}

		public void AddToMind()
		{
			_mind.AddExecutor(this);
		}

		public void Tick(float deltaTimeSec)
		{
			if (!_started)
			{
				_started = true;
				OnStart();
				return;
			}
			OnTick(deltaTimeSec);
		}

		public void Finish(ExecutorResult result)
		{
			_mind.FinishExecutor(this, result);
		}

		public void CancelChildren()
		{
			_mind.CancelChildrenExecutors(this);
		}

		public virtual string GetName() { return "Executor"; }
		public virtual Color GetColor() { return Color.white; }
		public virtual void OnStart() { }
		public virtual void OnTick(float deltaTimeSec) { }
		public virtual void OnChildFinished(ExecutorResult result) { }
		public virtual void OnCancel() { }
		public virtual void OnAnimationComplete(bool isReverse, EAnimation animName) { }
		public virtual void OnPathComplete() { }
		public virtual void OnKilled(Unit.ProcessHitParams prms) { }
		public virtual void OnExplosionKilled(Unit.ProcessHitCollection phc) { }
		public virtual void OnDeath(HitParams hitParams) { }
		public virtual void OnReceiveDamage(HitParams hitParams) { }
		public virtual void OnSeePlayer() { }
		public virtual void OnSeeUnit(Unit unit) { }
		public virtual void OnTakenAsHostage(string msg) { }
		public virtual void OnHostageRelease() { }
		public virtual void OnSurrender() { }
		public virtual void OnFreeze() { }
		public virtual void OnDestinationSelected(NavigationNode dst) { }
		public virtual void OnHitMissed() { }
		public virtual void OnTriped() { }
		public virtual void OnNeedToChangeFront(int front) { }
		public virtual void OnPlayerMovementCompleted() { }
		public virtual void OnRotateToPlayerCompleted() { }
		public virtual void OnRotationComplete() { }
		public virtual void OnSelectedAsTarget() { }
		public virtual void OnShotAllowed() { }
		public virtual void OnShotForbidden() { }
		public virtual void OnStunned(int sourceGUID) { }
	}
}
