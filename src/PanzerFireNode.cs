/// <summary>
/// A stop on a panzer's route where its turret fires RoundTimes rounds; it waits WaitingTime
/// seconds there before driving on.
/// </summary>
public class PanzerFireNode : EnemyNode
{
	public int RoundTimes = 1;
	public float WaitingTime;
}
