using UnityEngine;

/// <summary>
/// Places the battle's effects by resource path: scorch decals on the ground and particle effects.
/// </summary>
public class EffectsManager : SingletonMonoBehaviour<EffectsManager>
{
	public float decalLifeSpan = 10f;

	/// <summary>
	/// A decal lying on the surface at point, facing out along normal, kept on the object it marks.
	/// </summary>
	public GameObject SpawnDecal(string path, GameObject onObject, Vector3 point, Vector3 normal)
	{
		GameObject decal = SpawnParticleEffect(path, point + normal * 0.01f, Quaternion.LookRotation(normal));
		if (decal != null)
		{
			decal.transform.parent = onObject != null ? onObject.transform : null;
			Destroy(decal, decalLifeSpan);
		}
		return decal;
	}

	/// <summary>
	/// A copy of the effect at the place; null when there is no such effect.
	/// </summary>
	public GameObject SpawnParticleEffect(string path, Vector3 position, Quaternion rotation)
	{
		Object prefab = Resources.Load(path, typeof(GameObject));
		if (prefab == null)
		{
			Debug.LogError("No effect " + path);
			return null;
		}
		return (GameObject)Instantiate(prefab, position, rotation);
	}
}
