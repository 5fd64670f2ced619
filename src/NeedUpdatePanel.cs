/*
 * Update prompt used by LoadingMenu. Init must run first: it stores the menu that OnCancel later
 * uses to go to the main scene, and it lays out the buttons.
 */
using UnityEngine;

public class NeedUpdatePanel : MonoBehaviour 
{
	public UIButton btnCancel;
	public UIButton btnGo;

	private LoadingMenu _loadingMenu;

	public void OnCancel()
	{
		// Unity carries out Destroy at the end of the frame, so the scene call below still runs.
		GameObject.Destroy(gameObject);

		_loadingMenu.GotoMainScene();
	}

	public void OnGo()
	{
	}	

	public void Init(bool showCancelBtn, LoadingMenu loadingMenu)
	{
		_loadingMenu = loadingMenu;

		// Anchors split the width: cancel takes the left half and go the right half; without
		// cancel, go spans the full width.
		if (showCancelBtn)
		{
			btnCancel.gameObject.SetActive(true);
			UIWidget goWidget = btnGo.GetComponent<UIWidget>();
			UIWidget cancelWidget = btnCancel.GetComponent<UIWidget>();
			cancelWidget.leftAnchor.Set(0f, 0f);
			cancelWidget.rightAnchor.Set(0.5f, 0f);
			goWidget.leftAnchor.Set(0.5f, 0f);
			goWidget.rightAnchor.Set(1f, 0f);
		}
		else
		{
			btnCancel.gameObject.SetActive(false);
			UIWidget goWidget = btnGo.GetComponent<UIWidget>();
			goWidget.leftAnchor.Set(0f, 0f);
			goWidget.rightAnchor.Set(1f, 0f);
		}
	}
}
