using UnityEngine;

/// <summary>
/// The diamond page of the top menu.
/// </summary>
public class DiamondPage : MonoBehaviour
{
	/// <summary>Unlimited diamonds; nothing in the game turns it on.</summary>
	public static bool isInfinite = false;
}
