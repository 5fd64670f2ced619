// Stands in for NGUI's UIScrollView: moves itself (and its content) across its panel's view, the
// panel's clip offset moving the other way so the view stays in place; dragged through a
// UIDragScrollView, one UI unit a pixel. When a drag ends, a UICenterOnChild below it recentres.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	bool m_pressed;
	bool m_dragging;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }

	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	/// <summary>True from the first move of a drag until the finger lifts.</summary>
	public bool isDragging { get { return m_dragging; } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
	}

	/// <summary>Scrolls so that the content's top left corner is at the view's top left corner.</summary>
	public void ResetPosition()
	{
		UIPanel p = panel;
		if (p == null) return;
		float minX = float.MaxValue, maxY = float.MinValue;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 c = transform.InverseTransformPoint(corner);
				minX = Mathf.Min(minX, c.x);
				maxY = Mathf.Max(maxY, c.y);
			}
		if (minX == float.MaxValue) return;
		Vector2 half = p.GetViewSize() * 0.5f;
		float left = p.baseClipRegion.x + p.clipOffset.x - half.x, top = p.baseClipRegion.y + p.clipOffset.y + half.y;
		MoveRelative(new Vector3(canMoveHorizontally ? left - minX : 0f, canMoveVertically ? top - maxY : 0f, 0f));
	}

	internal void Press(bool pressed)
	{
		if (!enabled) return;
		UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
		if (pressed)
		{
			m_pressed = true;
			m_dragging = false;
			if (center != null) center.StopSpring();
			return;
		}
		bool dragged = m_dragging;
		m_pressed = m_dragging = false;
		if (dragged && center != null && center.enabled) center.Recenter();
	}

	internal void Drag(Vector2 delta)
	{
		if (!enabled || !m_pressed) return;
		m_dragging = true;
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
	}
}
