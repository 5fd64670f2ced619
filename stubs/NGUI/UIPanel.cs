// Stands in for NGUI's UIPanel: the view a scroll view shows, its clip region and offset, depth and alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
	/// <summary>Centre x, y and size z, w of the clipped view; a zero size shows the whole screen.</summary>
	public Vector4 baseClipRegion;
	/// <summary>Where the view has moved to, against the panel's own moves, so that it stays in place on screen.</summary>
	public Vector2 clipOffset;

	public Transform cachedTransform { get { return transform; } }

	public Vector2 GetViewSize()
	{
		return baseClipRegion.z > 0f ? new Vector2(baseClipRegion.z, baseClipRegion.w) : new Vector2(Screen.width, Screen.height);
	}

	/// <summary>Bottom left, top left, top right, bottom right of the view.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector2 half = GetViewSize() * 0.5f;
			return NGUITools.Corners(transform, baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, half.x, half.y);
		}
	}
}
