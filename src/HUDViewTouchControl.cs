using UnityEngine;

/// <summary>
/// Lets drags on the battle screen turn the view while enabled.
/// </summary>
public class HUDViewTouchControl : MonoBehaviour
{
	public Collider touchArea;

	void OnEnable()
	{
		touchArea.enabled = true;
	}

	void OnDisable()
	{
		touchArea.enabled = false;
	}
}
