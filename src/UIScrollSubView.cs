/*
 * Grid tile click relay: plays the level-select click sound, then passes the tile's transform to
 * onClick.
 */
using UnityEngine;

public class UIScrollSubView : MonoBehaviour
{
	public delegate void OnSubViewClick(Transform transform);

	public OnSubViewClick onClick;

	private void OnClick()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_selectlevel);
		if (onClick != null)
			onClick(transform);
	}
}
