using UnityEngine;

/// <summary>
/// The root of one zone's nodes.
/// </summary>
public class NavigationZone : MonoBehaviour
{
	public int zone;
}
