/*
 * Selection frame: Init resizes its widget to the given size and enables the UIAnchor on its first
 * four children, which must exist. Awake applies the widget's own size.
 */
using UnityEngine;

public class UIIndicator : MonoBehaviour 
{
	public float distance = 10f;

	private void Awake()
	{
		UIWidget widget = GetComponent<UIWidget>();

		this.Init(new Vector3(widget.width, widget.height));
	}

	public void Init(Vector2 size)
	{
		UIWidget widget = GetComponent<UIWidget>();
		widget.width = (int)size.x;
		widget.height = (int)size.y;

		for( int i = 0 ; i < 4; i++ )
		{
			Transform child = transform.GetChild(i);
			UIAnchor anchor = child.GetComponent<UIAnchor>();
			anchor.enabled = true;
		}
	}
}
