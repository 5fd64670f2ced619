/// <summary>
/// Where a unit named unitName comes into the mission, delay seconds after it starts, once the
/// node is active. A ScriptSequence on the node gives the unit a scripted path.
/// </summary>
public class SpawnNode : EnemyNode
{
	public string unitName = string.Empty;
	public float delay;
	public bool isActive = true;
}
