/// <summary>
/// What happened in the mission being played; the battle counts into it and
/// MissionManager.FinishMission completes it.
/// </summary>
public class MissionResults
{
	public enum ReasonType
	{
		None,
		Timeout,
		PlayerDie,
		HostageDie,
		FriendDie,
		PeopleDie,
	}

	public bool Success;
	public ReasonType FailReason;
	/// <summary>
	/// The mission's coins are paid as diamonds.
	/// </summary>
	public bool isDiamond;
	public uint XP;

	public int NumKills;
	public int NumHeadShotKills;
	/// <summary>
	/// Shots that killed more than one enemy.
	/// </summary>
	public int NumMultipleKills;
	public int NumShotBarrel;
	public int NumSpotter;
	public int NumPiercing;

	public int GetHeadShotEnemyKills()
	{
		return NumHeadShotKills;
	}

	public int GetMultipelKills()
	{
		return NumMultipleKills;
	}

	public uint GetXPReward()
	{
		return XP;
	}
}
