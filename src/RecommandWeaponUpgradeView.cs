/*
 * Weapon-upgrade recommendation popup. Init takes the recommendation views, styles the popup from
 * the first view's priority, rebuilds one grid cell per view and sizes the background. OnUpgrade
 * stores the current region and mission selection, then opens the weapon page with the first
 * view's data. OnPlay runs the onPlay callback. Each exit hides the popup rather than destroying
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RecommandWeaponUpgradeView : MonoBehaviour
{
	public UILabel lblTitle;
	public UISprite[] bgFades;
	public UIButton btnQuit;
	public UIButton btnUpgrade;
	public UIButton btnPlay;
	public UILabel lblDes;
	public UIGrid 	grid;
	public GameObject recWpnUpCellPrefab;

	public UISprite bg;

	private UIRecommandView[] recViews;

	//点击游玩按钮的回调
	public System.Action onPlay;

	private void Start()
	{
	}

	private IEnumerator DelayReposition()
	{
		//延迟一帧，以使正确获得 cell 的 size
		yield return new WaitForEndOfFrame();

		grid.repositionNow = true;
	}

	public void OnQuit()
	{
		this.gameObject.SetActive(false);
	}

	public void OnUpgrade()
	{
		// Needs Init to have built at least one cell, because recViews[0] supplies the data for
		// the upgrade page.
		if (recViews.Length > 0)
		{
			RegionScrollView scrollView = SingletonMonoBehaviour<TopMenu>.Instance.missionPanel.scrollView;

			// Saves the pager's current map index and that map's selected mission index in
			// PlayerData before leaving for the weapon page.
			SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastRegionID(scrollView.CurrentMapIdx);
			SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastMissionID(scrollView.selectRegionView.selectMissionIdx);

			SingletonMonoBehaviour<TopMenu>.Instance.ToUpDataWeaponPage(recViews[0].recData);
			
			this.gameObject.SetActive(false);
		}
	}

	public void OnPlay()
	{
		if (onPlay != null)
		{
			onPlay();
		}

		this.gameObject.SetActive(false);
	}

	public void Init(UIRecommandView[] views)
	{
		// An empty array returns before anything changes, so the previous contents stay on screen.
		if (views.Length == 0 ) return;

		MissionData data = views[0].recData.missionData;
		MissionData.eRecommendationPriority priority = data.GetRecommendationPriority(views[0].recData.recIdx);
		string priorityStr = string.Empty;
		// Recommendation keeps the play button, gives upgrade a 300-pixel band around the centre
		// and ends quit 150 pixels left of centre. Requirement hides play and splits quit and
		// upgrade into halves. Any other priority leaves the styling as it was.
		if ( priority == MissionData.eRecommendationPriority.Recommendation )
		{
			lblTitle.gradientBottom = Color.yellow;
			lblTitle.text = "推荐武器升级"; 
			for( int i = 0 ; i < bgFades.Length; i++ )
			{
				bgFades[i].color = Color.yellow;
			}
			lblDes.text = "当前的武器装备，完成人物的可能性较低。推荐去升级";
			priorityStr = "推荐";
			btnPlay.gameObject.SetActive(true);
			UISprite quitSprite = btnQuit.GetComponent<UISprite>();
			quitSprite.leftAnchor.Set(0f, 0f);
			quitSprite.rightAnchor.Set(0.5f, -150f);
			UISprite upgradeSprite= btnUpgrade.GetComponent<UISprite>();
			upgradeSprite.leftAnchor.Set(0.5f, -150f);
			upgradeSprite.rightAnchor.Set(0.5f, 150f);
		}
		else if ( priority == MissionData.eRecommendationPriority.Requirement )
		{
			lblTitle.gradientBottom = Color.red;
			lblTitle.text = "请升级武器"; 
			for( int i = 0 ; i < bgFades.Length; i++ )
			{
				bgFades[i].color = Color.red;
			}
			lblDes.text = "当前的武器装备，无法完成任务。请升级武器";
			priorityStr = "请";
			btnPlay.gameObject.SetActive(false);
			UISprite quitSprite = btnQuit.GetComponent<UISprite>();
			quitSprite.leftAnchor.Set(0f, 0f);
			quitSprite.rightAnchor.Set(0.5f, 0f);
			UISprite upgradeSprite = btnUpgrade.GetComponent<UISprite>();
			upgradeSprite.leftAnchor.Set(0.5f, 0f);
			upgradeSprite.rightAnchor.Set(1f, 0f);
		}

		recViews = new UIRecommandView[views.Length];

		//reset
		List<Transform> childList = grid.GetChildList();
		// Each child leaves the local list before its Destroy takes effect later, so the loop ends
		// once the list is empty.
		while (childList.Count != 0)
		{
			GameObject go = childList[0].gameObject;
			childList.RemoveAt(0);
			GameObject.Destroy(go);
		}

		for (int i = 0; i < views.Length; ++i)
		{
			UIRecommandView.UIRecommandViewData recData = views[i].recData;
			//创建显示内容
			GameObject cell = NGUITools.AddChild(grid.gameObject, recWpnUpCellPrefab);
			
			UIRecommandView recView = cell.GetComponentInChildren<UIRecommandView>();
			recView.Init(recData);
			
			// The first UILabel found in the cell gets the recommendation text for this mission
			// and index.
			UILabel desLabel = cell.GetComponentInChildren<UILabel>();
			desLabel.text = recData.missionData.GetRecommendationString(recData.recIdx);
			
			recViews[i] = recView;
		}

		// Base height is 500 plus 100 for each view past two: 4 views give 700.
		int bgHeight = 500;
		if( views.Length > 2 )
		{
			bgHeight += (views.Length - 2) * 100;
		}
		bg.height = bgHeight;

		grid.enabled = true;
	}
}
