using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Horizontal pager of chapters: one SubRegionView per available region, centred by
/// UICenterOnChild.
/// </summary>
public class RegionScrollView : MonoBehaviour
{
	public class MapRegion
	{
		public Texture regionTexture;
		public Region region;
	}

	MissionPanel _missionPanelCustom;
	UIScrollView _scrollView;
	UIPanel _scrollPanel;

	int 				_currentMapIdx = 0;
	List<MapRegion>		_regions = new List<MapRegion>();
	List<SubRegionView>	_views = new List<SubRegionView>();

	public UIGrid grid;

	public UICenterOnChild centerOnChild;

	public GameObject missionScrollSubViewPrefab;

	public UIPanel missionPanel;

	public MissionData selectMission
	{
		get { return this.selectRegionView.selectMission; }
	}

	public SubRegionView selectRegionView
	{
		// Assumes _currentMapIdx is a valid grid child index; the grid holds one child per loaded
		// region.
		get { return this.grid.GetChild(_currentMapIdx).GetComponent<SubRegionView>(); }
	}

	public List<MapRegion> regions
	{
		get { return _regions; }
	}

	public UIScrollView scrollView
	{
		get { return _scrollView; }
	}

	/// <summary>
	/// Setting the index also scrolls the pager to centre on that chapter when the child exists.
	/// </summary>
	public int CurrentMapIdx
	{
		get { return _currentMapIdx; }
		set
		{
			_currentMapIdx = value;

			var map = grid.GetChild(_currentMapIdx);
			if (map != null)
			{
				centerOnChild.CenterOn(map);
			}
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		_scrollView = GetComponent<UIScrollView>();
		_scrollPanel = GetComponent<UIPanel>();
		_missionPanelCustom = missionPanel.GetComponent<MissionPanel>();

		centerOnChild.onFinished += this.OnCenterFinished;
		centerOnChild.onCenter += this.OnCenter;

		// Regions must be loaded before CreateMaps, which makes one grid cell per entry in
		// _regions.
		LoadMapData();

		CreateMaps();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		RefreshMaps();
	}

	void CreateMaps()
	{
		Vector2 viewSize = UIUtils.ViewSize(this.gameObject);
		grid.cellWidth = viewSize.x;
		// Each page fills the view width; the top menu's and the mission panel's bottom heights are
		// taken off the height.
		grid.cellHeight = viewSize.y - TopMenu.kHeight - MissionPanel.kBottomHeight;

		for (int i = 0; i < _regions.Count; ++i)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, missionScrollSubViewPrefab);
			UIWidget widget = go.GetComponent<UIWidget>();
			widget.width = (int)grid.cellWidth;
			widget.height = (int)grid.cellHeight;
			SubRegionView subView = go.GetComponent<SubRegionView>();
			_views.Add(subView);

			UIDragScrollView dragScrollView = go.GetComponent<UIDragScrollView>();
			dragScrollView.scrollView = _scrollView;
		}

		grid.repositionNow = true;
		
		centerOnChild.Recenter();
	}

	void LoadMapData()
	{
		Dictionary<string ,Region> regionDict = SingletonMonoBehaviour<Main>.Instance.MissionManager.RegionDict;
		foreach( KeyValuePair<string,Region> pair in regionDict )
		{
			//暂时隐藏起来的区域
			if( pair.Value.Data.isHidden )
			{
				continue;
			}
			
			// Only regions whose UI is downloaded get a page, so page indices can differ from
			// indices in the region dictionary.
			if (IsRegionMapAvailable(pair.Key))
			{
				MapRegion region = new MapRegion();
				
				region.region = pair.Value;
				
				_regions.Add(region);
			}
		}
	}

	/// <summary>
	/// Relies on _views and _regions being filled in the same order by CreateMaps.
	/// </summary>
	public void RefreshMaps()
	{
		for (int i = 0; i < _views.Count; ++i)
		{
			_views[i].Init(_regions[i],_missionPanelCustom.mode);
		}
	}

	/// <summary>
	/// Determines if shows  the region specified by regionName.
	/// </summary>
	/// <returns><c>true</c> if shows the region specified by regionName; otherwise, <c>false</c>.</returns>
	/// <param name="regionName">Region name.</param>
	private static bool ShowRegion(string regionName)
	{
		return SingletonMonoBehaviour<Main>.Instance.MissionManager.IsRegionDownloaded(regionName)
			&& SingletonMonoBehaviour<Main>.Instance.PlayerData.IsRegionUnlocked(regionName) 
			&& !SingletonMonoBehaviour<Main>.Instance.MissionManager.IsRegionHidden(regionName);
	}

	/// <summary>
	/// Determines if is region map available.
	/// </summary>
	/// <returns><c>true</c> if is region map available the specified regionName; otherwise, <c>false</c>.</returns>
	/// <param name="regionName">Region name.</param>
	private static bool IsRegionMapAvailable(string regionName)
	{
		return SingletonMonoBehaviour<Main>.Instance.MissionManager.IsRegionUIDownloaded(regionName);
	}

	/// <summary>
	/// Raises the center event.
	/// </summary>
	/// <param name="go">Go.</param>
	void OnCenter(GameObject go)
	{
		// With nothing centred both chapter arrows are hidden.
		if (go == null)
		{
			_missionPanelCustom.missionPrevBtn.gameObject.SetActive(false);
			_missionPanelCustom.missionNextBtn.gameObject.SetActive(false);
			return;
		}

		List<Transform> childList = grid.GetChildList();

		_currentMapIdx =  childList.IndexOf(go.transform);
		
		_missionPanelCustom.missionPrevBtn.gameObject.SetActive(_currentMapIdx != 0);
		// The previous arrow is hidden on the first chapter and the next arrow on the last.
		_missionPanelCustom.missionNextBtn.gameObject.SetActive(_currentMapIdx != childList.Count - 1);

		// Unlock is checked by the page's region, and the notice shows its one-based chapter
		// number: region index 2 displays as chapter 3.
		int regionIdx = SingletonMonoBehaviour<Main>.Instance.MissionManager.GetRegionIndex(_regions[_currentMapIdx].region.Data.Name);
		if( ! PlayerData.Instance.IsRegionUnlocked( regionIdx) )
		{
			_missionPanelCustom.containerLockTip.gameObject.SetActive(true);
			MissionUnlockPanel.Data unlockData = new MissionUnlockPanel.Data();
			unlockData.regionNum = regionIdx + 1;
			_missionPanelCustom.containerLockTip.Init(unlockData);
			_missionPanelCustom.touchHand.SetActive(true);
		}
		else 
		{
			_missionPanelCustom.containerLockTip.gameObject.SetActive(false);
			_missionPanelCustom.touchHand.SetActive(false);
		}		
	}

	void OnCenterFinished()
	{
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		if( centerOnChild != null )
		{
			centerOnChild.onFinished -= this.OnCenterFinished;
			centerOnChild.onCenter -= this.OnCenter;
		}
	}
}
