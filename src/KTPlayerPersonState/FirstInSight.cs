namespace KTPlayerPersonState
{
	/// <summary>
	/// Looking through the sight: the body turns with the view.
	/// </summary>
	public class FirstInSight : StateMachine<KTPlayerControl>.State
	{
		public override void Update()
		{
			Owner.player.transform.rotation = SingletonMonoBehaviour<KTPlayerCamera>.Instance.transform.rotation;
		}
	}
}
