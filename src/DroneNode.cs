/*
 * Drone node gizmo, the same as its parent's but white; its own OnDrawGizmos is needed to reach
 * this hiding, non-virtual method.
 */
using UnityEngine;

public class DroneNode : AirCraftNode {	
	
	public float Height;
	public float Radius;
	
	private new void DrawNavigationFireNode()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawSphere( this.transform.position, 0.2f);
	}
	
	void OnDrawGizmos ()
	{			
		DrawEnemyNode();
		DrawNavigationFireNode();
	}
}
