using UnityEngine;

/// <summary>
/// Named colours beyond Unity's own.
/// </summary>
public static class ColorUtils
{
	public static readonly Color earthyYellow = new Color(0.86f, 0.7f, 0.33f);
	public static readonly Color mediumYellow = new Color(1f, 0.85f, 0.35f);
	public static readonly Color silver = new Color(0.75f, 0.75f, 0.75f);
}
