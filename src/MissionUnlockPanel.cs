/*
 * Locked-chapter notice: it fills the title with the chapter number and the body with the caller's
 * text or a localized default, and shows the close button only when asked.
 */
using UnityEngine;

public class MissionUnlockPanel : MonoBehaviour
{
	public UILabel lblTitle;
	public UILabel lblContent;
	public UIButton btnClose;

	public class Data
	{
		public int regionNum;
		public string content;
		public bool showCloseBtn = false;
	}

	public void Init(Data data)
	{
		lblTitle.text = string.Format(Localization.Get("第{0}章"), data.regionNum);
		if( !string.IsNullOrEmpty(data.content) )
		{
			lblContent.text = data.content;
		}
		else 
		{
			lblContent.text = Localization.Get("完成之前的章节解锁");	
		}
		btnClose.gameObject.SetActive(data.showCloseBtn);
	}

	public void OnCloseClick()
	{
		gameObject.SetActive(false);
	}
}
