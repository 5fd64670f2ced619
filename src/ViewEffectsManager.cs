using UnityEngine;

/// <summary>
/// The view's optional effects; the bullet camera turns shadows off.
/// </summary>
public class ViewEffectsManager : SingletonMonoBehaviour<ViewEffectsManager>
{
	public bool shadowsEnabled = true;

	public void SetShadowsEnabled(bool enabled)
	{
		shadowsEnabled = enabled;
	}
}
