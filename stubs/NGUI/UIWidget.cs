// Stands in for NGUI's UIWidget: a rectangle of the UI centred on its object (one UI unit a pixel)
// with colour, alpha, size and depth, whose edges can be anchored to another object's rectangle.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Internal;

public class UIWidget : MonoBehaviour
{
	/// <summary>An edge tied to the target's rectangle: relative 0 is its left (bottom) edge, 1 its right (top), plus absolute units.</summary>
	[Serializable]
	public class AnchorPoint : IPrefabValue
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

		/// <summary>In a prefab: "path:relative:absolute".</summary>
		void IPrefabValue.Read(string text, Func<string, GameObject> find)
		{
			string[] parts = text.Split(':');
			target = find(parts[0]).transform;
			Set(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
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
		get
		{
			float w = width * 0.5f, h = height * 0.5f;
			return new[] { transform.TransformPoint(-w, -h, 0f), transform.TransformPoint(-w, h, 0f), transform.TransformPoint(w, h, 0f), transform.TransformPoint(w, -h, 0f) };
		}
	}

	void Update()
	{
		if (leftAnchor.target != null && rightAnchor.target != null)
		{
			float l = Edge(leftAnchor, 0), r = Edge(rightAnchor, 0);
			width = Mathf.RoundToInt(r - l);
			Vector3 p = transform.localPosition;
			p.x = (l + r) * 0.5f;
			transform.localPosition = p;
		}
		if (bottomAnchor.target != null && topAnchor.target != null)
		{
			float b = Edge(bottomAnchor, 1), t = Edge(topAnchor, 1);
			height = Mathf.RoundToInt(t - b);
			Vector3 p = transform.localPosition;
			p.y = (b + t) * 0.5f;
			transform.localPosition = p;
		}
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
