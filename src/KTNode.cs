using UnityEngine;

/// <summary>
/// A place the player stands in an environment; the player is put on the first one found when it
/// is shown, and enemies aim at the node the player is on.
/// </summary>
public class KTNode : MonoBehaviour
{
}
