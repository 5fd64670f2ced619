/*
 * Draws the same gizmo as the aircraft node, except that the sphere is black.
 */
using UnityEngine;

public class FallNode : AirCraftNode
{
    private new void DrawNavigationFireNode()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawSphere(transform.position, 0.2f);
    }
    void OnDrawGizmos ()
	{			
		DrawEnemyNode();
		DrawNavigationFireNode();
	}
}
