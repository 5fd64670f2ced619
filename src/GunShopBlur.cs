using UnityEngine;

/// <summary>
/// The gun room camera's blur of the room behind the weapons, on while weapons are being chosen
/// and off in the upgrade view. Nothing is drawn here; only whether it is enabled counts.
/// </summary>
public class GunShopBlur : MonoBehaviour
{
}
