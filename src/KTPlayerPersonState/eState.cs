namespace KTPlayerPersonState
{
	/// <summary>
	/// The player's view: third person (the body seen from behind, the sight down) or first person
	/// (looking through the sight), and the zooms between them.
	/// </summary>
	public enum eState
	{
		ePlayerState_Third,
		ePlayerState_ThirdTransitionToFirst,
		ePlayerState_FirstInSight,
		ePlayerState_FirstTransitionToThird,
	}
}
