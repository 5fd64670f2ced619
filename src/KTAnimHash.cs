using UnityEngine;

/// <summary>
/// Hashes of the player animator's parameters.
/// </summary>
public static class KTAnimHash
{
	public static readonly int standBool = Animator.StringToHash("Stand");
}
