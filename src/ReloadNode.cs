/// <summary>
/// Where a carrier or panzer goes back to, waiting WaitingTime seconds there.
/// </summary>
public class ReloadNode : EnemyNode
{
	public float WaitingTime;
}
