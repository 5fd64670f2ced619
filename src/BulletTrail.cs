using UnityEngine;

/// <summary>
/// The streak a shot leaves from the muzzle to where it lands; it fades after a moment.
/// </summary>
public class BulletTrail : ListedMonoBehaviour<BulletTrail>
{
	public float lifeSpan = 0.3f;

	public static BulletTrail Create(Vector3 from, Vector3 to)
	{
		GameObject go = new GameObject("BulletTrail");
		LineRenderer line = go.AddComponent<LineRenderer>();
		line.SetPosition(0, from);
		line.SetPosition(1, to);
		BulletTrail trail = go.AddComponent<BulletTrail>();
		Destroy(go, trail.lifeSpan);
		return trail;
	}

	/// <summary>
	/// Removes every trail still showing.
	/// </summary>
	public static void CleanAll()
	{
		foreach (BulletTrail trail in All.ToArray())
		{
			Destroy(trail.gameObject);
		}
	}
}
