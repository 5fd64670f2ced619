namespace UnitSpace
{
	/// <summary>
	/// A passenger jumps off a jeep (see JumpOffCarrier).
	/// </summary>
	public class JumpOffJeepExecutor : JumpOffCarrier
	{
		public JumpOffJeepExecutor(UnitMind mind, EnemyCarrierUnit carrier, int groundIndex) : base(mind, carrier, groundIndex)
		{
		}

		protected override EAnimation JumpAnimation()
		{
			return EAnimation.JumpOffJeep;
		}
	}
}
