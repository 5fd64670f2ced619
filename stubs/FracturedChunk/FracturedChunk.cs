// Stand-in for the mesh-fracture library's FracturedChunk: a piece of breakable cover that breaks
// once; breaking hides its renderers and turns off its colliders.
using UnityEngine;

public class FracturedChunk : MonoBehaviour
{
	public bool isPlayer;
	public bool isBreak;

	public void DoDestruct()
	{
		if (isBreak) return;
		isBreak = true;
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.enabled = false;
		foreach (Collider c in GetComponentsInChildren<Collider>()) c.enabled = false;
	}
}
