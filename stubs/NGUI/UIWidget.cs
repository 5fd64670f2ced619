// Stands in for NGUI's UIWidget: a rectangle of the UI centred on its object (one UI unit a pixel)
// with colour, alpha, size and depth, whose edges can be anchored to another object's rectangle.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	/// <summary>An edge tied to the target's rectangle: relative 0 is its left (bottom) edge, 1 its right (top), plus absolute units.</summary>
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }

		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public float alpha { get { return color.a; } set { color.a = value; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public float aspectRatio { get { return height != 0 ? (float)width / height : 1f; } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>Ties all four edges to the object's rectangle, each moved in by its offset.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor = new AnchorPoint(0f) { target = t, absolute = left };
		bottomAnchor = new AnchorPoint(0f) { target = t, absolute = bottom };
		rightAnchor = new AnchorPoint(1f) { target = t, absolute = right };
		topAnchor = new AnchorPoint(1f) { target = t, absolute = top };
	}

	/// <summary>Bottom left, top left, top right, bottom right.</summary>
	internal Vector3[] worldCorners
	{
		get { return NGUITools.Corners(transform, 0f, 0f, width * 0.5f, height * 0.5f); }
	}

	void Update()
	{
		Stretch(leftAnchor, rightAnchor, 0);
		Stretch(bottomAnchor, topAnchor, 1);
	}

	/// <summary>Spans the widget between two anchored edges along the axis (0 x, 1 y), when both have a target.</summary>
	void Stretch(AnchorPoint low, AnchorPoint high, int axis)
	{
		if (low.target == null || high.target == null) return;
		float a = Edge(low, axis), b = Edge(high, axis);
		if (axis == 0) width = Mathf.RoundToInt(b - a);
		else height = Mathf.RoundToInt(b - a);
		Vector3 p = transform.localPosition;
		p[axis] = (a + b) * 0.5f;
		transform.localPosition = p;
	}

	/// <summary>Where the anchored edge lies along the axis, in the parent's space.</summary>
	float Edge(AnchorPoint a, int axis)
	{
		Vector3[] c = NGUITools.WorldCorners(a.target.gameObject);
		Transform parent = transform.parent;
		Vector3 min = parent != null ? parent.InverseTransformPoint(c[0]) : c[0];
		Vector3 max = parent != null ? parent.InverseTransformPoint(c[2]) : c[2];
		return Mathf.Lerp(min[axis], max[axis], a.relative) + a.absolute;
	}
}
