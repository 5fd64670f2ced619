// Stands in for NGUI's UICamera: the camera that draws the UI and where the last touch was.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The screen position of the touch being handled (the engine's touch).</summary>
	public static Vector2 lastTouchPosition { get { return Input.touchPosition; } }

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
