// Stands in for NGUI's NGUITools: adding a prefab's copy under a parent and finding components up the hierarchy.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of the prefab as the parent's child, at the parent's origin, unrotated and unscaled, on its layer (the whole copy).</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			SetLayer(go, parent.layer);
		}
		return go;
	}

	public const int UILayer = 5;

	/// <summary>Puts the object and everything under it on the layer.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}

	/// <summary>The component on the object or the nearest of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans != null ? FindInParents<T>(trans.gameObject) : null;
	}

	/// <summary>
	/// The world corners (bottom left, top left, top right, bottom right) of the object's rectangle:
	/// a widget's, a panel's view, else the screen's centred on the object (the UI root's).
	/// </summary>
	internal static Vector3[] WorldCorners(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) return w.worldCorners;
		UIPanel p = go.GetComponent<UIPanel>();
		if (p != null) return p.worldCorners;
		return Corners(go.transform, 0f, 0f, Screen.width * 0.5f, Screen.height * 0.5f);
	}

	/// <summary>The world corners, in that order, of the rectangle centred on (x, y) in the transform's space.</summary>
	internal static Vector3[] Corners(Transform t, float x, float y, float halfWidth, float halfHeight)
	{
		return new[] { t.TransformPoint(x - halfWidth, y - halfHeight, 0f), t.TransformPoint(x - halfWidth, y + halfHeight, 0f), t.TransformPoint(x + halfWidth, y + halfHeight, 0f), t.TransformPoint(x + halfWidth, y - halfHeight, 0f) };
	}
}
