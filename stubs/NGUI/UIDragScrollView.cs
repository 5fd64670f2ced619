// Stands in for NGUI's UIDragScrollView: a press and drag on its object drags the scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	/// <summary>The scroll view to drag; the one in the parents when not set.</summary>
	public UIScrollView scrollView;

	UIScrollView Target()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return scrollView;
	}

	void OnPress(bool pressed)
	{
		UIScrollView sv = Target();
		if (sv != null) sv.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		UIScrollView sv = Target();
		if (sv != null) sv.Drag(delta);
	}
}
