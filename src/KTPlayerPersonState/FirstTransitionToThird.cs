namespace KTPlayerPersonState
{
	/// <summary>
	/// Lowers the sight: the view widens back to 60 over 0.3 s, then the player is in third person.
	/// </summary>
	public class FirstTransitionToThird : StateMachine<KTPlayerControl>.State
	{
		public override void Begin(int previous)
		{
			Owner.Notify_SightStatusChanged(false/*inSight*/);
			SingletonMonoBehaviour<KTPlayerCamera>.Instance.FovTransitionTo(KTPlayerCamera.ThirdPersonFov, 0.3f);
		}

		public override void Update()
		{
			if (!SingletonMonoBehaviour<KTPlayerCamera>.Instance.IsFovInTransition)
			{
				SetState((int)eState.ePlayerState_Third);
			}
		}
	}
}
