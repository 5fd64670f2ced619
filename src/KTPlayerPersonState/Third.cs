namespace KTPlayerPersonState
{
	/// <summary>
	/// Out of the sight: the player stands behind cover with the wide view.
	/// </summary>
	public class Third : StateMachine<KTPlayerControl>.State
	{
		public override void Begin(int previous)
		{
			Owner.animator.SetBool(KTAnimHash.standBool, false);
		}
	}
}
