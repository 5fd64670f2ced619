/*
 * Runs the mission selection screen: it restores the last region, mission and difficulty when
 * enabled, switches difficulty and regions, and starts a mission. ToPreparePage blocks locked
 * missions with a fading tip, sends missions with unmet weapon recommendations to the upgrade
 * popup, and otherwise calls Start_LoadingMission, which charges energy and starts the
 * StartMission coroutine. Update then advances m_eState once per frame: LoadingMission waits for
 * the region load callback to report a player, PostLoad moves to PreStart, and PreStart waits half
 * a second before PlayMission hides the panel and shows the begin button.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mission panel.
/// </summary>
public class MissionPanel : MonoBehaviour
{
	public const float kBottomHeight = 104.0f;
	
	/// <summary>
	/// The state.
	/// </summary>
    private enum eState
    {
        Idle,
		PurchasingEnergy,
        PlayingPreloadingAnims,
        LoadingMission,
        PostLoad,
        PreStart,
        StartMission,
    }
	
	/// <summary>
	/// The state.
	/// </summary>
	private MissionPanel.eState m_eState;
	/// <summary>
	/// The m_player created.
	/// </summary>
	private bool m_playerCreated;
	
	/// <summary>
	/// The mission center on child.
	/// </summary>
	public UICenterOnChild missionCenterOnChild;
	/// <summary>
	/// The mission grid.
	/// </summary>
	public UIGrid missionGrid;

	/// <summary>
	/// The mission previous button.
	/// </summary>
	public UIButton missionPrevBtn;
	/// <summary>
	/// The mission next button.
	/// </summary>
	public UIButton missionNextBtn;

	/// <summary>
	/// The top menu.
	/// </summary>
	public TopMenu topMenu;
	/// <summary>
	/// The begin button.
	/// </summary>
	public BeginButton beginButton;
	/// <summary>
	/// The go hunt button.
	/// </summary>
	public UIButton goHuntButton;

	/// <summary>
	/// The scroll view.
	/// </summary>
	public RegionScrollView scrollView;

	/// <summary>
	/// The lock sprite.
	/// </summary>
	public UISprite lockSprite;
	/// <summary>
	/// The lock label.
	/// </summary>
	public UILabel lockLabel;
	/// <summary>
	/// The container lock tip.
	/// </summary>
	public MissionUnlockPanel containerLockTip;


    /// <summary>
    /// 新手指引的手
    /// </summary>
    public GameObject touchHand;

    private MissionData _currentMissionData;
    
    /// <summary>
    /// Difficulty used when refreshing maps and saved with the mission; DelayScroll replaces it
    /// with the saved mode.
    /// </summary>
    public MissionData.eMode mode = MissionData.eMode.Easy;
    [SerializeField]
    public string missonUnlockHard;
    public UIButton btnHard = null;
    public UIButton btnEasy = null;
    public UILabel lblHard = null;
    public UILabel lblEasy = null;
    
    /// <summary>
    /// Button tints for UpdateBtn: the selected mode button gets _dark and its label _lblOn, the
    /// other button gets _gray and a black label.
    /// </summary>
    private Color _gray = new Color(60/255f,60/255f,60/255f,1);
    private Color _dark = new Color(30/255f,30/255f,30/255f,1);
    private Color _lblOn = new Color(154/255f,158/255f,167/255f,1);
    
    public UISprite wholeStar = null;

    #region PreStart
    private float m_PreStartDelayTime = 0.0f;       // the amount of time into the PreStart delay
    private float m_PreStartDelayEnd = 0.0f;        // the amount of time until the PreStart delay ends
    /// <summary>
    /// Set by the first Start_LoadingMission call that gets past the energy check; once true, later
    /// calls do not charge energy.
    /// </summary>
    private bool m_IsBegin = false;

    #endregion

    /// <summary>
    /// Found under the UI root in Start; its onPlay starts the mission after the player reviews
    /// unmet recommendations.
    /// </summary>
    RecommandWeaponUpgradeView recWpnUpView;
    
	#region Mono

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        // Each state acts once per frame, and most of them advance the state, so the load runs
        // over several frames.
        switch (m_eState)
        {
            case eState.Idle:
                break;

            case eState.PlayingPreloadingAnims:
                Start_LoadingMission();
                break;

            case eState.LoadingMission:
                // m_playerCreated is set by OnRegionLoaded or by the CreatePlayer callback; until
                // then this state keeps waiting.
                if (m_playerCreated)
                {
                    SingletonMonoBehaviour<Main>.Instance.HidePlayer();
                    UIUtils.ShowWorld(true);

                    PostLoad();
                }
                break;

            case eState.PostLoad:
                PreStart();
                break;

            case eState.PreStart:
				// PreStart stores realtimeSinceStartup with the end set 0.5 later, and frame
				// deltas are added here, so the mission starts after about half a second of
				// frames: start 120.0, end 120.5, and 30 frames of about 0.0167 reach it.
				m_PreStartDelayTime += RealtimeTime.deltaTime;
                if (m_PreStartDelayTime >= m_PreStartDelayEnd)
                {
                    PlayMission();
                }
                break;
        }
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    private void Start()
    {
        Umeng.Analytics.Event("Page", "MissionPage");
		// 升级武器推荐
		recWpnUpView = Main.Instance.UIRoot.transform.Find("RecommandWeaponUpgradePanel").GetComponent<RecommandWeaponUpgradeView>();
		// The popup's play action goes through the same start path as a direct start, including
		// the energy check.
		recWpnUpView.onPlay = Start_LoadingMission;
		
		// The lock tip and the unlock container start hidden; ToPreparePage shows the lock tip.
		lockSprite.gameObject.SetActive(false);
		containerLockTip.gameObject.SetActive(false);
    } // Start

	/// <summary>
	/// Sets the default select.
	/// </summary>
	/// <param name="regionIdx">Region index.</param>
	/// <param name="missionIdx">Mission index.</param>
	public void SetDefalutSelect(int regionIdx, int missionIdx)
	{
		// A mission index past the last mission of the selected region moves to the next region,
		// clamped to the last one. With 10 missions, index 10 moves region 2 to region 3, or keeps
		// it at 2 if region 2 is the last. missionIdx itself is passed on unchanged.
		if (missionIdx > scrollView.selectRegionView.getMissionCount - 1)
		{
			// 得到下一个region
			regionIdx++;
			
			if(regionIdx > missionGrid.GetChildList().Count - 1)
			{
				regionIdx--;
			}
		}

		// A huge spring strength makes the centering effectively immediate; 8 is restored for
		// normal scrolling.
		missionCenterOnChild.springStrength = float.MaxValue;
		missionCenterOnChild.CenterOn(missionGrid.GetChild(regionIdx));
		missionCenterOnChild.springStrength = 8;
		
		scrollView.selectRegionView.SetDefaultSelect(missionIdx);
	}
	
    #endregion

    IEnumerator DelayScroll()
    {
        // Waits until the end of the frame after enabling before reading the saved region, mission
        // and mode.
        yield return new WaitForEndOfFrame();
        
        int curRegion = SingletonMonoBehaviour<Main>.Instance.PlayerData.GetLastRegionID();
        int curMission = SingletonMonoBehaviour<Main>.Instance.PlayerData.GetLastMissionID();

        mode = (MissionData.eMode)PlayerData.Instance.GetLastMissionMode();

        scrollView.RefreshMaps();
        UpdateBtn();

        // In the UILevel teaching state the saved selection is not applied.
        if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State != TeachManager.TeachState.UILevel)
        {
            SetDefalutSelect(curRegion, curMission);
        }
    } // DelayScroll

	/// <summary>
	/// Plaies the mission.
	/// </summary>
    private void PlayMission()
    {
        // Update has no case for StartMission, so the state machine stops here.
        m_eState = eState.StartMission;
        this.gameObject.SetActive(false);
        
        beginButton.gameObject.SetActive(true);
        
    } // PlayMission

	/// <summary>
	/// Posts the load.
	/// </summary>
    private void PostLoad()
    {
        m_eState = eState.PostLoad;
        
    } // PostLoad

	/// <summary>
	/// Pre this instance.
	/// </summary>
    private void PreStart()
    {
        m_eState = eState.PreStart;

        // Starts the delay that Update measures; see the PreStart case there.
        m_PreStartDelayTime = Time.realtimeSinceStartup;
        m_PreStartDelayEnd = m_PreStartDelayTime + 0.5f;
    } // PreStart

	/// <summary>
	/// Start_s the loading mission.
	/// </summary>
    public void Start_LoadingMission()
    {
		// Energy is charged only on the first start and never during the UIEnter teaching state;
		// if ReduceEnergy returns false, nothing is loaded or shown.
		if (!m_IsBegin && SingletonMonoBehaviour<Main>.Instance.TeachManager.State != TeachManager.TeachState.UIEnter)
		{
			int cost = this.scrollView.selectMission.EnergyCost;
			if (!EnergyManage.ReduceEnergy(cost))
			{
				return;
			}
		}
		m_IsBegin = true;

		// Set on LoadingPage before the loading page is activated.
		LoadingPage.environment = scrollView.selectMission.EnvironmentName;
		
    	topMenu.LoadingPage.SetActive(true);
        topMenu.weaponPage.gameObject.SetActive(false);
        
        StartCoroutine(StartMission());
    } // Start_LoadingMission

    IEnumerator StartMission()
    {
		SoundManager.PlaySFX(DHSound.Instance.button_click_next, false, 0, float.MaxValue, float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0.0f);
        // The loading page stays up for two seconds before the mission is recorded and the region
        // load begins.
        yield return new WaitForSeconds(2.0f);
        
        m_playerCreated = false;
        m_eState = eState.LoadingMission;
        
        goHuntButton.enabled = false;
        // The region comes from the centered map and the mission from the region view's selection;
        // both are saved to PlayerData so DelayScroll can restore them.
        string region = scrollView.regions[scrollView.CurrentMapIdx].region.Data.Name;
        SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentRegion = region;
        SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMission = scrollView.selectMission.Name;

        int curMissionID = scrollView.selectRegionView.selectMissionIdx;
        SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastMissionMode((int)mode);
        SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastRegionID(scrollView.CurrentMapIdx);
        SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastMissionID(curMissionID);
        
        TopMenu.thisLevel = curMissionID;
        
        // OnRegionLoaded runs once the region has loaded and sets m_playerCreated, which the
        // LoadingMission state in Update is polling.
        SingletonMonoBehaviour<Main>.Instance.MissionManager.LoadCurrentRegion(null, new Action(OnRegionLoaded));
        
        if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.UIEnter)
        {
            GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachUI.NextButton();
        }

    } // StartMission
    
    /// <summary>
    /// Resets the mission star.
    /// </summary>
    public void ResetMissionStar()
    {
    }

	/// <summary>
	/// Raises the region loaded event.
	/// </summary>
	private void OnRegionLoaded()
	{
		// Is the Player created yet?
		m_playerCreated = Main.Instance.Player != null;
		
		// An existing player only has its visuals restored; otherwise the flag is raised in the
		// CreatePlayer callback.
		if (m_playerCreated)
		{
			Main.Instance.RestorePlayerVisuals();
		}
		else
		{
			SingletonMonoBehaviour<Main>.Instance.CreatePlayer(()=> {
				m_playerCreated = true;
			});
		}
	}

    /// <summary>
    /// Raises the scroll view previous event.
    /// </summary>
	public void OnScrollViewPrev()
	{
		SoundManager.PlaySFX(DHSound.Instance.button_click_normal,false,0,float.MaxValue,float.MaxValue,new Vector3(),null, SoundDuckingSetting.DoNotDuck, 0.0f);
		List<Transform> children = missionGrid.GetChildList();
        // IndexOf gives -1 if the centered object is not a grid child, and Prev then does nothing.
        int index = children.IndexOf(missionCenterOnChild.centeredObject.transform);
		if (index > 0)
		{
			index--;
			Transform child = children[index];
			missionCenterOnChild.CenterOn(child);
		}
	}

    /// <summary>
    /// Raises the scroll view next event.
    /// </summary>
	public void OnScrollViewNext()
	{
		SoundManager.PlaySFX(DHSound.Instance.button_click_normal,false,0,float.MaxValue,float.MaxValue,new Vector3(),null, SoundDuckingSetting.DoNotDuck, 0.0f);
		List<Transform> children = missionGrid.GetChildList();
		// Advances only while below the last child; with -1 from IndexOf it centers the first
		// child.
		int index = children.IndexOf(missionCenterOnChild.centeredObject.transform);
		if (index < children.Count - 1)
		{
			index++;
			Transform child = children[index];
			missionCenterOnChild.CenterOn(child);
		}
        // The interstitial flag is raised on every next press while the remote config parameter
        // LevelFullScreen is "1", even at the last region.
        if(UmengGame.GetConfigParamForKey("LevelFullScreen") == "1")
        {
            SingletonMonoBehaviour<BusinessApi>.Instance.showInterstitial = true;
        }
	}

    // 模式选择
    public void OnModeSelect()
    {
        // The mode comes from the pressed button's name: any name containing "hard" selects Hard,
        // and every other button selects Easy.
        if(UIButton.current.name.Contains("hard"))
        {
            mode = MissionData.eMode.Hard;
        }
        else
        {
            mode = MissionData.eMode.Easy;
        }
        UpdateBtn();
        scrollView.RefreshMaps();
    }
    
    private void UpdateBtn()
    {
        if(mode == MissionData.eMode.Hard)
        {
            btnHard.defaultColor = btnHard.hover = btnHard.pressed = _dark;
            btnEasy.defaultColor = btnEasy.hover = btnEasy.pressed = _gray;
            lblEasy.color = Color.black;
            lblHard.color = _lblOn;
        }
        else
        {
            btnHard.defaultColor = btnHard.hover = btnHard.pressed = _gray;
            btnEasy.defaultColor = btnEasy.hover = btnEasy.pressed = _dark;
            lblEasy.color = _lblOn;
            lblHard.color = Color.black;
        }
        // UpdateColor(true) applies the new tints at once.
        btnEasy.UpdateColor(true);
        btnHard.UpdateColor(true);
    }
    
    #region Show mission detail button callback
    
    public void ToPreparePage()
    {
		SoundManager.PlaySFX(DHSound.Instance.button_click_next, false, 0, float.MaxValue, float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0.0f);
		
        // A locked mission shows the lock sprite with its fade tween restarted. The generic
        // 300-wide message is replaced by a 740-wide level or star message only when the mission
        // view shows unlock details, has unlock data and its first prerequisite is completed; if
        // both backgrounds are active, the star message wins.
        if(PlayerData.Instance.IsMissionUnlocked(scrollView.selectMission.Name) == false)
        {
			lockSprite.gameObject.SetActive(true);
			TweenAlpha tween = lockSprite.GetComponent<TweenAlpha>();
			tween.ResetToBeginning();
			tween.PlayForward();

            MissionView mv = scrollView.selectRegionView.selectMissionView;
            string tip = "当前关卡未解锁";
            int w = 300;

            if (mv != null 
            && mv.showUnlockDetail 
            && mv.unlock != null
            && PlayerData.Instance.IsMissionCompleted(scrollView.selectMission.Prereqs[0]))
            {
                if (mv.unlockBg2.gameObject.activeSelf)
                {
                    tip = string.Format("该关卡需{0}级解锁，请到前面的关卡继续磨练", mv.unlock.Level);
                    w = 740;
                }
                if (mv.unlockBg1.gameObject.activeSelf)
                {
                    tip = string.Format("关卡需{0}星解锁，请到前面未获得3星的关卡继续战斗", mv.unlock.Star);
                    w = 740;
                }
            }
            lockLabel.text = tip;
            lockSprite.width = w;

			return;
        }
    	MissionDescriptionView mdv = scrollView.selectRegionView.missionDescriptionView;
		// Active non-green recommendations open the upgrade popup, whose play action starts the
		// mission; with none, the mission starts at once.
		UIRecommandView[] unqualifyViews = mdv.GetUnqualifyViews();
		Debug.Log("view = " + mdv);
		Debug.Log("recViews = " + unqualifyViews);
		
        if (unqualifyViews.Length != 0)
        {
            recWpnUpView.gameObject.SetActive(true);
            recWpnUpView.Init(unqualifyViews);
        }
        else
        {
			Start_LoadingMission();
        }
    }
     
    #endregion

    /// <summary>
    /// Hides the lock sprite; ToPreparePage shows it again on the next locked attempt.
    /// </summary>
    public void OnLockSpriteFinish()
    {
        lockSprite.gameObject.SetActive(false);
    }
    
    #region WHOLE STAR
    
    public void WholeStarButton()
    {
        WholeStarPage.Creat();
    }
    
    public void SetWholeStar()
    {
        scrollView.selectRegionView.SetWholeStars();
    }
    
    #endregion
    
    private void OnEnable()
    {
        Umeng.Analytics.PageBegin("闯关模式页面");
        // Restoring the selection is deferred to DelayScroll; the bottom banner is requested and
        // shown while the panel is enabled.
        StartCoroutine(DelayScroll());
        
        SingletonMonoBehaviour<BusinessApi>.Instance.RequestBanner(BusinessApi.BannerSize.Banner, BusinessApi.BannerPosition.Bottom);
        SingletonMonoBehaviour<BusinessApi>.Instance.showBanner = true;
    }
    
    private void OnDisable()
    {
        Umeng.Analytics.PageEnd("闯关模式页面");
        // The banner is only hidden when the BusinessApi instance exists.
        if (SingletonMonoBehaviour<BusinessApi>.Instance != null)
        {
            SingletonMonoBehaviour<BusinessApi>.Instance.showBanner = false;
        }
    }
} // MissionPanel
