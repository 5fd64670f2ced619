using UnityEngine;

/// <summary>
/// Fades the screen between scenes; EnterGame keeps a reference to one.
/// </summary>
public class SceneFader : MonoBehaviour
{
}
