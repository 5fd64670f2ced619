using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a unit: tells which body part a shot hit from the collider it hit. A region map on the
/// collider's object (or above it) names the part; else an object named for a part (Head, Arm,
/// Hand, Leg) is that part, and anything else is the body.
/// </summary>
public class ShotEvaluator : MonoBehaviour
{
	public enum ePart
	{
		Body,
		Head,
		Arm,
		Hand,
		Leg,
	}

	public class Result
	{
		public ePart part;
		public Collider collider;
		public Vector3 point;

		public bool IsHeadShot
		{
			get { return part == ePart.Head; }
		}
	}

	private TextureRegionMap[] m_regionMaps = new TextureRegionMap[0];
	private List<Collider> m_colliders = new List<Collider>();

	public void SetTextureRegionMaps(TextureRegionMap[] maps)
	{
		m_regionMaps = maps;
	}

	public void SetMeshColliders(MeshCollider[] colliders)
	{
		m_colliders.AddRange(colliders);
	}

	public void SetSkinMeshColliders(SkinnedMeshCollider[] colliders)
	{
		m_colliders.AddRange(colliders);
	}

	/// <summary>
	/// Null when the collider isn't one of the unit's body colliders (once they are set).
	/// </summary>
	public Result Evaluate(RaycastHit hit)
	{
		if (m_colliders.Count > 0 && !m_colliders.Contains(hit.collider))
		{
			return null;
		}
		Result result = new Result { part = ePart.Body, collider = hit.collider, point = hit.point };
		for (Transform t = hit.collider.transform; t != null && t != transform.parent; t = t.parent)
		{
			foreach (TextureRegionMap map in m_regionMaps)
			{
				if (map != null && map.transform == t)
				{
					result.part = map.part;
					return result;
				}
			}
			if (System.Enum.TryParse(t.name, out result.part))
			{
				return result;
			}
		}
		return result;
	}
}
