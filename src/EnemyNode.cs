using UnityEngine;

/// <summary>
/// A navigation node placed for enemies.
/// </summary>
public class EnemyNode : NavigationNode
{
	protected void DrawEnemyNode()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 0.3f);
	}
}
