/*
 * Scene gizmo for an aircraft path node: the base enemy-node marker plus a small gray sphere.
 */
using UnityEngine;

public class AirCraftNode : EnemyNode {	
	public float WaitingTime;
	public int NodeIndex;

	private void DrawNavigationFireNode()
	{
		Gizmos.color = Color.gray;
		Gizmos.DrawSphere( this.transform.position, 0.2f);
	}
	
	void OnDrawGizmos ()
	{			
		DrawEnemyNode();
		DrawNavigationFireNode();
	}
	
	
}
