using UnityEngine;

/// <summary>
/// The camera's radial blur for the bullet camera; iterations is its strength (0 is none).
/// </summary>
public class BlurTest : MonoBehaviour
{
	public float iterations = 3f;
}
