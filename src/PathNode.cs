/// <summary>
/// A waypoint: a unit that reaches it goes straight on to its first linked node.
/// </summary>
public class PathNode : EnemyNode
{
}
