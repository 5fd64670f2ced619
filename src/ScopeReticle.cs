using UnityEngine;

/// <summary>
/// The sight's overlay under the UI root (Prefabs/Menus/ReticleScope_NEW): the reticle and the zoom
/// slider, shown while the player looks through the sight.
/// </summary>
public class ScopeReticle : MonoBehaviour
{
	public bool IsVisible
	{
		get { return gameObject.activeSelf; }
	}

	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}
}
