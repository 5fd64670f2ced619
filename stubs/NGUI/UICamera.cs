// Stands in for NGUI's UICamera: the camera that draws the UI and where the last touch was.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static Vector2? s_lastTouchPosition;

	/// <summary>The screen position of the touch being handled (the engine's touch), unless set.</summary>
	public static Vector2 lastTouchPosition
	{
		get { return s_lastTouchPosition ?? Input.touchPosition; }
		set { s_lastTouchPosition = value; }
	}

	/// <summary>The camera of the first UICamera in the scene.</summary>
	public static Camera currentCamera
	{
		get
		{
			UICamera ui = Object.FindObjectOfType<UICamera>();
			return ui != null ? ui.camera : null;
		}
	}
}
