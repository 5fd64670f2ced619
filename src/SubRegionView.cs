/*
 * One page of the region pager: it lists a region's level missions as MissionView tiles in a
 * scrolling grid and tracks which tile is selected. Init rebuilds the list, reusing grid children
 * by position and adding or destroying tiles to match the mission count; it then totals stars and
 * selects the first tile. OnSubViewClick, raised through each tile's UIScrollSubView, moves the
 * selection indicator and fills the description view. SetDefaultSelect scrolls to a given mission
 * and selects it. SetWholeStars grants all stars and then runs Init again.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubRegionView : MonoBehaviour
{
	public GameObject subMissionViewPrefab;
	public UILabel regionNameLabel;
	public UIScrollView scrollView;
	public UIGrid grid;
	public UICenterOnChild centerOnChild;

	public MissionDescriptionView missionDescriptionView;
	
	public UIIndicator selectIndicator;

	private int _selectMissionIdx = 0;
	public UILabel progressStarLabel;
	public UILabel maxStarLabel;

	private int _currentStarCount;
	private int _totalStarCount;
	private bool _isRegionFinish = false;

	//初始偏移值，使章节地图的名称是在地图图片的中上部
	public Vector3 gridLocalPosiotn = new Vector3(-400, 220);

	private List<MissionManager.Location> _missions = new List<MissionManager.Location>();
	private List<MissionView> _missionViews = new List<MissionView>();

	private RegionScrollView.MapRegion _mapRegion;
	private MissionData.eMode    _missionMode;
	
	public int getMissionCount
	{
		get { return _missions.Count; }
	}

	/// <summary>
	/// After Init, grid children and _missions match one to one, so the selected grid index also
	/// indexes _missions; this throws when the list is empty.
	/// </summary>
	public MissionData selectMission
	{
		get { return _missions[_selectMissionIdx].data; }
	}

	public MissionView selectMissionView
	{
		get { return _missionViews[_selectMissionIdx]; }
	}

	public int selectMissionIdx
	{
		get { return _selectMissionIdx; }
	}

	public int CurrentStarCount
	{
		get { return _currentStarCount; }
	}

	public int TotalStarCount
	{
		get { return _totalStarCount; }
	}

	void Start()
	{
	}

	public void SetDefaultSelect(int idx)
	{
		if( idx < 0 )
		{
			return;
		}

		if( idx > _missions.Count - 1 )
		{
			return;
		}

		// An elite mission is not picked directly: the next mission is chosen instead, or the
		// previous one when the elite mission is last.
		if (_missions[idx].data.IsElite)
		{
			if (idx + 1 > (_missions.Count - 1))
			{
				--idx;
			}
			else
			{
				++idx;
			}
		}

		this.scrollView.transform.localPosition = Vector3.zero;
		// Scrolls so the chosen row is at the top, but near the end it clamps to keep three rows
		// in view: with 10 missions and idx 8, tempIdx is 7; with 2 missions it is 0.
		int tempIdx = idx + 3 >= _missions.Count ? Mathf.Max(_missions.Count - 3, 0) : idx;
		scrollView.MoveRelative(new Vector3(0f, tempIdx * grid.cellHeight, 0f));

		Transform task = grid.GetChild(idx);
		OnSubViewClick(task);
	}

	public void Init(RegionScrollView.MapRegion mapRegion, MissionData.eMode missionMode)
	{
		// Existing grid children are kept for reuse, and this list grows as new tiles are added,
		// so it mirrors the grid.
		List<Transform> childList = grid.GetChildList();
		_missionViews.Clear();
		_missions.Clear();

		Region region = mapRegion.region;
		RegionData regionData = region.Data;

		_mapRegion = mapRegion;
		_missionMode = missionMode;

		regionNameLabel.text = Localization.Get(regionData.DisplayName);

		MissionManager.Location[] allMissions = SingletonMonoBehaviour<Main>.Instance.MissionManager.GetMissions(regionData.Name, MissionData.eCategory.Level,_missionMode);
		int allStarCount = 0;

		bool lockedMissionFound = false;

		if( allMissions != null && allMissions.Length > 0 )
		{
			for (int i = 0; i < allMissions.Length; ++i)
			{
				MissionManager.Location allMission = allMissions[i];

				if( allMission.data == null )
				{
					continue;
				}

				Debug.Log("name = " + allMission.data.Name);

					bool showUnlockDetail = false;
					UnlockData unlock = null;

					// Only the first mission found that is locked, is not elite and has its last
					// prerequisite completed gets the unlock detail; after that lockedMissionFound
					// stays true and later tiles skip the check.
					if( ! lockedMissionFound )
					{
						string unlockSource = null;
						string[] preReqs = allMission.data.Prereqs;
						string preRequest = string.Empty;
						// Leaves preRequest holding the last prerequisite name.
						foreach( string pre in preReqs )
						{
							preRequest = pre;
						}
						lockedMissionFound = !SingletonMonoBehaviour<Main>.Instance.PlayerData.IsMissionUnlocked( allMission.data.Name ) && !allMission.data.IsElite && PlayerData.Instance.IsMissionCompleted(preRequest);
						if( lockedMissionFound )
						{
							showUnlockDetail = true;

							// Searches the first prerequisite that has config data for an
							// UnlockData whose Mission is this mission; unlock stays null if that
							// prerequisite has no match, and later prerequisites are not searched.
							for( int j = 0; j < preReqs.Length; j++ )
							{
								MissionData preMission = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetMissionData(preReqs[j]);
								if( preMission != null )
								{
									string[] arrayUnlocks = preMission.Unlocks;

									for(int k = 0 ; k < arrayUnlocks.Length; k++ )
									{
										unlock = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetUnlockData(arrayUnlocks[k]);
										if( unlock != null && unlock.Mission == allMission.data.Name)
										{
											break;
										}
										
										unlock = null;
									}
									break;
								}
							}
						}
					}

					GameObject go = null;
					// Reuses the child at this position if there is one, otherwise instantiates a
					// new tile.
					if( _missions.Count >= childList.Count )
					{
						go = NGUITools.AddChild(grid.gameObject, subMissionViewPrefab);
						childList.Add(go.transform);
					}
					else 
					{
						go = childList[_missions.Count].gameObject;
					}

					MissionView view = go.GetComponent<MissionView>();
					view.Init(allMission,showUnlockDetail,unlock);
					// Hiding arrow child 0 here overrides what MissionView.Init just set for the
					// first tile.
					if( _missions.Count == 0 )	//第一个，是减号
					{
						view.arrow.transform.GetChild(0).gameObject.SetActive(false);
					}
						
					_missionViews.Add(view);
				
					UIDragScrollView dragScrollView = go.GetComponent<UIDragScrollView>();
					dragScrollView.scrollView = scrollView;

					UIScrollSubView scrollSubView = go.GetComponent<UIScrollSubView>();
					scrollSubView.onClick += OnSubViewClick;

					// Negative star counts are clamped to zero before they are summed.
					allStarCount += Mathf.Max(PlayerData.Instance.GetMissionStarCount(allMission.data.Name), 0);
							_missions.Add(allMission);
							if (Mathf.Max(PlayerData.Instance.GetMissionStarCount(allMission.data.Name), 0) > 0)
							{
								_isRegionFinish = true;
							}
							else
							{
								_isRegionFinish = false;
							}
				}
		}

		//移除多余的
		while (childList.Count > _missions.Count)
		{
			// Trims from the end, destroying tiles left over from a region with more missions.
			Transform discardView = childList[childList.Count - 1];
			childList.RemoveAt(childList.Count - 1);
			GameObject.Destroy(discardView.gameObject);
		}

		// Shows earned stars over possible stars: 5 missions with MissionStarCount 3 give a total
		// of 15. maxStarLabel shows the player's stars across all regions.
		progressStarLabel.text = string.Format("{0}/{1}", allStarCount, _missions.Count * SingletonMonoBehaviour<ConfigDataManager>.Instance.PlayerConstants.MissionStarCount);
		_currentStarCount = allStarCount;
		_totalStarCount = this._missions.Count * SingletonMonoBehaviour<ConfigDataManager>.Instance.PlayerConstants.MissionStarCount;
		maxStarLabel.text = PlayerData.Instance.GetAllSatars().ToString();
		
		scrollView.ResetPosition();
		
		grid.enabled = true;
		// Selects the first tile; with no tiles only the index is reset, so selectMission must not
		// be read.
		if (childList.Count > 0)
		{
			OnSubViewClick(childList[0]);
		}
		else
		{
			_selectMissionIdx = 0;
		}
	}

	/// <summary>
	/// Raises the sub view click event.
	/// </summary>
	/// <param name="trans">Trans.</param>
	void OnSubViewClick(Transform trans)
	{
		// The grid index doubles as the index into _missions.
		this._selectMissionIdx = grid.GetIndex(trans);
		missionDescriptionView.Init ( _missions[_selectMissionIdx].data );

		MissionView view = trans.GetComponent<MissionView>();
		UIWidget widget = view.bg.GetComponent<UIWidget>();
		Debug.Log("selectIndicator = " + selectIndicator);
		// The indicator is moved under the tile's background, centred and resized to that widget,
		// so it frames the selected tile.
		selectIndicator.transform.parent = widget.transform;
		selectIndicator.transform.localPosition = Vector3.zero;
		selectIndicator.Init(new Vector2(widget.width, widget.height));

	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		// Removes this view's handler from every tile's click delegate.
		foreach(UIScrollSubView view in grid.GetComponentsInChildren<UIScrollSubView>())
		{
			if( view.onClick != null )
				view.onClick -= OnSubViewClick;
		}
	}

	/// <summary>
	/// Returns 0 while _isRegionFinish is false, 2 when earned stars reach the total, and 1
	/// otherwise: 15 of 15 gives 2 and 14 of 15 gives 1.
	/// </summary>
	public int CheckWholeStarType()
	{
		if( ! _isRegionFinish )
		{
			return 0;
		}
		if( _currentStarCount >= _totalStarCount )
		{
			return 2;
		}
		else 
		{
			return 1;
		}		
	}
	
	public void SetWholeStars()
	{
		// Writes three true star flags for every mission in this page's region and mode, then runs
		// Init again to refresh tiles and totals; needs an earlier Init to have set _mapRegion.
		MissionManager.Location[] missions = SingletonMonoBehaviour<Main>.Instance.MissionManager.GetMissions(_mapRegion.region.Data.Name, MissionData.eCategory.Level,this._missionMode);
		if( missions != null && missions.Length > 0 )
		{
			foreach (MissionManager.Location mission in missions)
			{
				if( mission.data != null )
				{
				PlayerData.Instance.SetMissionStar(mission.data.Name, new List<bool>() { true, true, true });
				}
			}
		}
		
		this.Init(this._mapRegion,this._missionMode);
	}
}
