using UnityEngine;

/// <summary>
/// The diamond shop page of the top menu (page 7); TopMenu opens and closes it.
/// </summary>
public class ShopPage : MonoBehaviour
{
}
