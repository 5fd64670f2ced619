/// <summary>
/// Where a carrier lets its soldiers off; WaitingTime is how long it stays once empty.
/// </summary>
public class UnloadNode : EnemyNode
{
	public float WaitingTime;
}
