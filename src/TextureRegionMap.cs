using UnityEngine;

/// <summary>
/// Marks a body model's object with the body part a shot into it hits.
/// </summary>
public class TextureRegionMap : MonoBehaviour
{
	public ShotEvaluator.ePart part;
}
