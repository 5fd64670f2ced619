// Stands in for NGUI's UIAnchor: puts its object at a side or corner of the container's rectangle
// (a widget's, a panel's view, else the screen), once, then turns itself off.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public GameObject container;
	public Side side = Side.Center;

	void Update()
	{
		Vector3[] c = NGUITools.WorldCorners(container != null ? container : transform.root.gameObject);
		float fx = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
			: side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? 1f : 0.5f;
		float fy = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
			: side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f;
		transform.position = new Vector3(Mathf.Lerp(c[0].x, c[2].x, fx), Mathf.Lerp(c[0].y, c[2].y, fy), transform.position.z);
		enabled = false;
	}
}
