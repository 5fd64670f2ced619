using UnityEngine;

/// <summary>
/// The girl of the weapon room who holds the primary weapon; shown while the room is.
/// </summary>
public class WeaponGirl : MonoBehaviour
{
	public ShowGirl showGirl;
}
