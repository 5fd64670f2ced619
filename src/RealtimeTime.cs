using UnityEngine;

/// <summary>
/// Frame time in real seconds, not slowed or sped up by Time.timeScale.
/// </summary>
public static class RealtimeTime
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
