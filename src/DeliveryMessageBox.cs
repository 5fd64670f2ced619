using UnityEngine;

/// <summary>
/// The box telling the player that an upgraded part is on its way. The menus keep a place for
/// one; none is shown.
/// </summary>
public class DeliveryMessageBox : MonoBehaviour
{
}
