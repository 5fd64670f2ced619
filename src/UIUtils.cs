using UnityEngine;

/// <summary>
/// Helpers for the NGUI screens.
/// </summary>
public static class UIUtils
{
	/// <summary>
	/// Shows or hides the 3D world behind the menus by turning its main cameras on or off.
	/// </summary>
	public static void ShowWorld(bool show)
	{
		foreach (Camera camera in Resources.FindObjectsOfTypeAll<Camera>())
		{
			if (camera.gameObject.tag == "MainCamera")
			{
				camera.enabled = show;
			}
		}
	}

	/// <summary>
	/// The size of the view that shows go: its panel's view, or the screen when it has no panel.
	/// </summary>
	public static Vector2 ViewSize(GameObject go)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
		if (panel != null)
		{
			return panel.GetViewSize();
		}
		return new Vector2(Screen.width, Screen.height);
	}

	/// <summary>
	/// The atlas sprite name for an image name: a path or file extension is dropped.
	/// </summary>
	public static string spriteName(string imageName)
	{
		if (string.IsNullOrEmpty(imageName))
		{
			return imageName;
		}
		return System.IO.Path.GetFileNameWithoutExtension(imageName);
	}
}
