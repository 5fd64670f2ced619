using UnityEngine;

/// <summary>
/// Something an enemy can aim a laser sight at: the point the dot goes to.
/// </summary>
public interface ISightedObject
{
	Vector3 SightPoint();
}
