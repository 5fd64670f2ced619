/*
 * Drives the mission detail panel: Init fills the labels and three star rows from a MissionData,
 * then builds up to four recommendation badges. Each badge compares the equipped primary and
 * secondary weapons, with their current upgrades applied, against the mission's recommended weapon
 * type and stat threshold. Clicking a non-green badge toggles a tip with an arrow under that badge
 * and either a change-weapon or an upgrade button. The change button equips the best owned weapon
 * of the recommended type as primary and rebuilds the badges; the upgrade button records the
 * current region and mission and opens the weapon upgrade page. GetUnqualifyViews hands the active
 * non-green badges to the mission panel.
 */
using UnityEngine;

/// <summary>
/// Mission description view.
/// </summary>
public class MissionDescriptionView : MonoBehaviour
{
    /// <summary>
    /// The title.
    /// </summary>
    public UILabel labelTitle;
    /// <summary>
    /// The description.
    /// </summary>
    public UILabel labelDescription;
    /// <summary>
    /// The currency.
    /// </summary>
    public UILabel labelCurrency;
    /// <summary>
    /// The labe lxp.
    /// </summary>
    public UILabel labelXP;
    /// <summary>
    /// The star1.
    /// </summary>
    public MissionStarView starView1;
    /// <summary>
    /// The star2.
    /// </summary>
    public MissionStarView starView2;
    /// <summary>
    /// The star3.
    /// </summary>
    public MissionStarView starView3;
    /// <summary>
    /// The recommand view1.
    /// </summary>
    public UIRecommandView recommandView1;
    /// <summary>
    /// The recommand view2.
    /// </summary>
    public UIRecommandView recommandView2;
    /// <summary>
    /// The recommand view3.
    /// </summary>
    public UIRecommandView recommandView3;
    /// <summary>
    /// The recommand view4.
    /// </summary>
    public UIRecommandView recommandView4;

    /// <summary>
    /// The tip background.
    /// </summary>
    public GameObject bgTip;
    /// <summary>
    /// The button tip upgrade.
    /// </summary>
    public UIButton btnTipUpgrade;
    /// <summary>
    /// The button tip change.
    /// </summary>
    public UIButton btnTipChange;
    /// <summary>
    /// The lable tip.
    /// </summary>
    public UILabel lblTip;
    /// <summary>
    /// The image arrow.
    /// </summary>
    public GameObject imgArrow;
    /// <summary>
    /// 获取武器入口提示
    /// </summary>
    public UILabel warnLable;

    /// <summary>
    /// Number of recommendation slots; it matches the four recommandView fields and the index range
    /// 0 to 3 used throughout.
    /// </summary>
    private const int NUM_RECOMMAND_VIEW = 4;

    /// <summary>
    /// Set by Init and read by every recommendation method, so Init with a non-null mission must
    /// run before any badge is built or clicked.
    /// </summary>
    private MissionData m_missionData;
    // 目标武器.
    // 当玩家已拥有的武器不包含推荐的武器类型时，存储推荐的武器类型.
    // 用于弹出提示界面中
    private RangedWeaponConfig.eWeaponType m_targetWeaponType;

    /// <summary>
    /// Index of the badge whose tip is open: -1 for none, 0 to 3 for recommandView1 to
    /// recommandView4. The change and upgrade actions read the recommendation at this index.
    /// </summary>
    private int _selectedRecommandIdx = -1;

    #region Mono

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
    }

    /// <summary>
    /// On change weapon.
    /// </summary>
    public void OnChangeWeapon()
    {
		// Set as much better weapon based on the recommandation as we can.
		m_targetWeaponType = MissionData.GetRecommendationWeaponType(m_missionData.GetRecommendationType(_selectedRecommandIdx));
		int bestClass = -1;
		// Stays empty when no owned weapon matches m_targetWeaponType, and then the slots stay as
		// they are; config class values start at -1 so any matching weapon, even class 0, wins the
		// first comparison.
		string bestWeaponName = string.Empty;
		// Scans every owned weapon and keeps the highest WeaponClassOrStage of the target type;
		// the strict greater-than keeps the first one found on a tie.
		for (int i = 0; i < PlayerData.Instance.WeaponInventory.NumItems; ++i)
		{
		    string weaponName = PlayerData.Instance.WeaponInventory.GetItemName(i);
			RangedWeaponConfig config = ConfigDataManager.Instance.GetRangedWeaponConfig(weaponName);
		    if (config.WeaponType == m_targetWeaponType && config.WeaponClassOrStage > bestClass)
		    {
		        bestWeaponName = weaponName;
		        bestClass = config.WeaponClassOrStage;
		    }
		}
		// Only the primary slot is replaced; the secondary is left as it was.
		if (bestWeaponName != string.Empty)
			PlayerData.Instance.SetWeaponForSlot(bestWeaponName, PlayerData.eWeaponSlot.Primary);
        
        // Rebuilds the selected badge with the new primary before UpdateTipView reads its recData;
        // if the badge is now green the tip closes and the selection is cleared to -1.
        UIRecommandView.UIRecommandViewData data = RecommandViewData(_selectedRecommandIdx);
        selectedRecommandView.Init(data);
        
    	UpdateTipView();

		// All four badges are rebuilt afterwards because the new primary can change each of them.
		UpdateRecommandView();
    } // OnChangeWeapon

    /// <summary>
    /// On upgrade weapon.
    /// </summary>
    public void OnUpgradeWeapon()
    {
		// Saves the region and mission now shown so the mission panel can restore them from
		// PlayerData when it is enabled again.
		int curRegionIdx = SingletonMonoBehaviour<TopMenu>.Instance.missionPanel.scrollView.CurrentMapIdx;
		SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastRegionID(curRegionIdx);

		int curMissionIdx = SingletonMonoBehaviour<TopMenu>.Instance.missionPanel.scrollView.selectRegionView.selectMissionIdx;
		SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastMissionID(curMissionIdx);

		// Only the primary config's WeaponType is used below, to choose which shop slot the
		// upgrade page opens on.
		var sp = GetWeaponCurrentConfig(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));
		var ss = GetWeaponCurrentConfig(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary));
		m_targetWeaponType = MissionData.GetRecommendationWeaponType(m_missionData.GetRecommendationType(_selectedRecommandIdx));
		
		// Slot 0 when the recommended type is the primary's type, otherwise slot 1, even when
		// neither equipped weapon has that type.
		if (m_targetWeaponType == sp.WeaponType)
		{
		    PlayerData.Instance.SetShopSlot(0);
		}
		else
		{
		    // 默认认为升级副武器
		    PlayerData.Instance.SetShopSlot(1);
		}

		{
		    // Relies on a badge having been selected; selectedRecommandView is null while the
		    // index is -1.
		    SingletonMonoBehaviour<TopMenu>.Instance.ToUpDataWeaponPage(selectedRecommandView.recData);
		}
		
    	// Hides this view once the upgrade page has been requested.
    	this.gameObject.SetActive(false);
    } // OnUpgradeWeapon

    #endregion
    
    /// <summary>
    /// Gets the user interface recommand view.
    /// </summary>
    /// <returns>The user interface recommand view.</returns>
    public UIRecommandView[] GetUnqualifyViews()
    {
        // Two passes over the same filter: the first counts the active non-green badges to size
        // the array, the second fills it in slot order. With none qualifying the result is an
        // empty array, not null; for example, slots 1 and 3 active and yellow give a two-element
        // array.
        UIRecommandView[] allViews = new UIRecommandView[NUM_RECOMMAND_VIEW]
        {
            recommandView1, recommandView2, recommandView3, recommandView4
        };
        int count = 0;
        for (int i = 0; i < NUM_RECOMMAND_VIEW; ++i)
        {
            if (allViews[i].gameObject.activeSelf && allViews[i].recData.badge != UIRecommandView.BadgeType.Green)
                ++count;
        }
        UIRecommandView[] views = new UIRecommandView[count];
        count = 0;
        for (int i = 0; i < NUM_RECOMMAND_VIEW; ++i)
        {
            if (allViews[i].gameObject.activeSelf && allViews[i].recData.badge != UIRecommandView.BadgeType.Green)
                views[count++] = allViews[i];
        }

        return views;
    }

    /// <summary>
    /// Init the specified mission.
    /// </summary>
    /// <param name="mission">Mission.</param>
    public void Init(MissionData data)
    {
        // A null mission leaves the view showing whatever it held before.
        if (data == null)
            return;

        m_missionData = data;
        labelTitle.text = Localization.Get(data.DisplayName);

        // Indexes 0 to 2 of the earned-star flags are read, so the array is expected to hold at
        // least three entries.
        bool[] stars = PlayerData.Instance.GetMissionStar(data.Name);
        starView1.Init(data.Star1Type, data.Star1Value, stars[0]);
        starView2.Init(data.Star2Type, data.Star2Value, stars[1]);
        starView3.Init(data.Star3Type, data.Star3Value, stars[2]);

        labelDescription.text = Localization.Get(data.Description);
        labelCurrency.text = data.RewardCurrency.ToString();
        labelXP.text = data.RewardExperience.ToString();
        warnLable.text = data.WarnText;

        // Badges are rebuilt from the current equipment every time a mission is shown.
        UpdateRecommandView();

		// The tip starts hidden; it only opens through a badge click.
		if (bgTip != null)
		    bgTip.SetActive(false);
    } // Init

    /// <summary>
    /// Click handler that UpdateRecommandView assigns to each shown badge. Green badges never open
    /// a tip, and a view without bgTip ignores clicks.
    /// </summary>
    private void OnUIRecommandViewClick(UIRecommandView view)
    {
		if (bgTip == null)
			return;
        // 不显示推荐
        if (view.recData.badge == UIRecommandView.BadgeType.Green)
            return;

        // Kept so a second click on the same badge toggles the tip instead of reopening it.
        int lastSelectIdx = _selectedRecommandIdx;

        // 选中需要显示tip的UIRecommandView
        _selectedRecommandIdx = GetUIRecommandViewIndex(view);
        
        // 点击同一个，关/开
        if (lastSelectIdx == _selectedRecommandIdx)
        {
            bgTip.SetActive(!bgTip.activeSelf);
        }
        else
        {
            // 开
            bgTip.SetActive(true);
        }
        
        // tip已经显示（需要更新tip）
        if (bgTip.activeSelf)
        {
            // 点击了推荐框
            if (_selectedRecommandIdx != -1)
            {
                // Places the arrow under the clicked badge, 100 units apart starting at -150:
                // index 0 gives -150, index 3 gives 150.
                imgArrow.transform.localPosition = 
                    new Vector3(-150 +  _selectedRecommandIdx * 100, imgArrow.transform.localPosition.y, imgArrow.transform.localPosition.z);
                UpdateTipView();
            }
            else
            {
                // The clicked view is not one of the four slots, so the tip is closed.
                bgTip.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Updates the recommand view.
    /// </summary>
    private void UpdateRecommandView()
    {
        // Each slot shows when RecommandViewData returns data and hides when it returns null, that
        // is when the mission has no recommendation at that index or its statistic type is Null.
        // The click handler is reassigned on every rebuild.
        UIRecommandView.UIRecommandViewData data = RecommandViewData(0);
        if (data != null)
        {
			recommandView1.gameObject.SetActive(true);
            recommandView1.Init(data);
            recommandView1.onClick = OnUIRecommandViewClick;
        }
        else
        {
			recommandView1.gameObject.SetActive(false);
        }
        
        data = RecommandViewData(1);
        if (data != null)
        {
			recommandView2.gameObject.SetActive(true);
            recommandView2.Init(data);
            recommandView2.onClick = OnUIRecommandViewClick;
        }
        else
        {
			recommandView2.gameObject.SetActive(false);
        }
        
        data = RecommandViewData(2);
        if (data != null)
        {
			recommandView3.gameObject.SetActive(true);
            recommandView3.Init(data);
            recommandView3.onClick = OnUIRecommandViewClick;
        }
        else
        {
			recommandView3.gameObject.SetActive(false);
        }
        
        data = RecommandViewData(3);
        if (data != null)
        {
			recommandView4.gameObject.SetActive(true);
            recommandView4.Init(data);
            recommandView4.onClick = OnUIRecommandViewClick;
        }
        else
        {
			recommandView4.gameObject.SetActive(false);
        }
    } // UpdateRecommandView
    
    /// <summary>
    /// Updates the tip view.
    /// </summary>
    private void UpdateTipView()
    {
        // Refreshes the tip for the selected badge; with no selection, or with a badge that has
        // turned green, the tip is hidden.
        UIRecommandView theView = selectedRecommandView;
        
        if (theView != null)
        {
            if (theView.recData.badge == UIRecommandView.BadgeType.Green)
            {
                // 不显示推荐
                _selectedRecommandIdx = -1;
                bgTip.gameObject.SetActive(false);
                return;
            }

            UIRecommandView.UIRecommandViewData viewData = theView.recData;
            MissionData mission = viewData.missionData;
            
            string text = string.Empty;
            // needChangeWeapon means neither equipped weapon has the recommended type, so the
            // change button and the requirement text replace the upgrade button and the
            // recommendation text.
            if (viewData.needChangeWeapon)
            {
                btnTipChange.gameObject.SetActive(true);
                btnTipUpgrade.gameObject.SetActive(false);
                text = mission.GetRecommendationString(viewData.recIdx, /* isRequirement */true);
            }
            else
            {
                btnTipChange.gameObject.SetActive(false);
                btnTipUpgrade.gameObject.SetActive(true);
                text = mission.GetRecommendationString(viewData.recIdx, /* isRequirement */false);
            }
            lblTip.text = text;
            
            // Recommendation priority colors the tip and arrow medium yellow with black button
            // text; any other priority colors all of them red.
            if (mission.GetRecommendationPriority(viewData.recIdx) == MissionData.eRecommendationPriority.Recommendation)
            {
                bgTip.GetComponent<UISprite>().color = ColorUtils.mediumYellow;;
                imgArrow.GetComponent<UISprite>().color = ColorUtils.mediumYellow;
                UILabel labelTMP = btnTipUpgrade.GetComponentInChildren<UILabel>();
                if(labelTMP != null)
                labelTMP.color = Color.black;
                
                UILabel labelTMP2 = btnTipChange.GetComponentInChildren<UILabel>();
                if(labelTMP2 != null)
                labelTMP2.color = Color.black;
            }
            else
            {
                bgTip.GetComponent<UISprite>().color = Color.red;
                imgArrow.GetComponent<UISprite>().color = Color.red;
                UILabel labelTMP = btnTipUpgrade.GetComponentInChildren<UILabel>();
                if (labelTMP != null)
                    labelTMP.color = Color.red;

                UILabel labelTMP2 = btnTipChange.GetComponentInChildren<UILabel>();
                if (labelTMP2 != null)
                    labelTMP2.color = Color.red;
                
            }
            
			UILabel label = btnTipUpgrade.GetComponentInChildren<UILabel>();
			Debug.Log("lable = " + label);
        }
        else
        {
            bgTip.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Gets the user interface recommand view index.
	/// </summary>
	/// <returns>The user interface recommand view index.</returns>
	/// <param name="view">View.</param>
	private int GetUIRecommandViewIndex(UIRecommandView view)
	{
		// Maps a view back to its slot by reference; the result is -1 when it matches none of the
		// four.
		int index = -1;
		
		if (view == recommandView1)
		{
			index = 0;
		}
		else if (view == recommandView2)
		{
			index = 1;
		}
		else if (view == recommandView3)
		{
			index = 2;
		}
		else if (view == recommandView4)
		{
			index = 3;
		}
		
		return index;
	}

    /// <summary>
    /// Selecteds the recommand view.
    /// </summary>
    /// <value>The selected recommand view.</value>
    private UIRecommandView selectedRecommandView
    {
        // Inverse of GetUIRecommandViewIndex: returns the slot for indexes 0 to 3 and null for -1
        // or any other value.
        get
        {
            UIRecommandView selectedView = null;
            if (_selectedRecommandIdx == -1)
            {
                selectedView = null;
            }
            else if(_selectedRecommandIdx == 0)
            {
                selectedView = recommandView1;
            }
            else if(_selectedRecommandIdx == 1)
            {
                selectedView = recommandView2;
            }
            else if(_selectedRecommandIdx == 2)
            {
                selectedView = recommandView3;
            }
            else if(_selectedRecommandIdx == 3)
            {
                selectedView = recommandView4;
            }
            
            return selectedView;
        }
    }

    /// <summary>
    /// Builds the badge for recommendation slot index, or returns null when there is nothing to
    /// show. Each equipped weapon gets a sub-badge from its upgraded stat against the mission
    /// threshold, and a weapon of the wrong type is forced to red. The overall badge is green if
    /// either sub-badge is green, otherwise the sub-badge of the first weapon with the right type,
    /// otherwise red or yellow by priority with needChangeWeapon set.
    /// </summary>
    private UIRecommandView.UIRecommandViewData RecommandViewData(int index)
    {
		// The raw config tables are only used by the Infrared case to check for an infrared
		// upgrade set; the stat comparisons use the configs with current upgrades applied.
		var primaryTable = ConfigDataManager.Instance.GetRangedWeaponConfigTable(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));
		var secondaryTable = ConfigDataManager.Instance.GetRangedWeaponConfigTable(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary));

		var primaryConfig = GetWeaponCurrentConfig(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));
		var secondaryConfig = GetWeaponCurrentConfig(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary));

        // Default UI setting.
        UIRecommandView.SpriteType spriteType = UIRecommandView.SpriteType.Shotgun;
        // Shotgun and Green are kept when no case below changes them; for example, a Power type
        // other than the four listed keeps the Shotgun sprite.
        UIRecommandView.BadgeType badgeType = UIRecommandView.BadgeType.Green;
        
        MissionData.eRecommendationType recType = m_missionData.GetRecommendationType(index);
        if(recType == MissionData.eRecommendationType.None)
        {
            return null;
        }
        MissionData.eRecommendationStatisticType type = MissionData.GetRecommendationStatisticType(recType);
        if(type == MissionData.eRecommendationStatisticType.Null)
        {
            Debug.Log("UpdateRecommandView !?" + type);
            return null;
        }
        
        UIRecommandView.BadgeType primarySubBadgeType = UIRecommandView.BadgeType.Green;
        UIRecommandView.BadgeType secondarySubBadgeType = UIRecommandView.BadgeType.Green;
        // Each statistic compares the same stat of both weapons against the mission threshold
        // through GetBadgeType.
        switch (type)
        {
            // Power
            case MissionData.eRecommendationStatisticType.Power:
                if (recType == MissionData.eRecommendationType.Rifle_Power)
                {
                    spriteType = UIRecommandView.SpriteType.Rifle;
                }
                else if (recType == MissionData.eRecommendationType.AssaultRifle_Power)
                {
                    spriteType = UIRecommandView.SpriteType.AssaultRifle;
                }
                else if (recType == MissionData.eRecommendationType.Shotgun_Power)
                {
                    spriteType = UIRecommandView.SpriteType.Shotgun;
                }
                else if (recType == MissionData.eRecommendationType.Saw_Power)
                {
                    spriteType = UIRecommandView.SpriteType.Saw;
                }

				primarySubBadgeType = GetBadgeType(index, primaryConfig.Damage);
				secondarySubBadgeType = GetBadgeType(index, secondaryConfig.Damage);
            	break;
            // Zoom
            case MissionData.eRecommendationStatisticType.MaxZoom:
                    spriteType = UIRecommandView.SpriteType.Zoom;
					primarySubBadgeType = GetBadgeType(index, primaryConfig.SightMaxPower);
					secondarySubBadgeType = GetBadgeType(index, secondaryConfig.SightMaxPower);
                    break;
            
            // Magazine
            case MissionData.eRecommendationStatisticType.Magazine:
                    spriteType = UIRecommandView.SpriteType.Magazine;
					primarySubBadgeType = GetBadgeType(index, primaryConfig.MagazineCapacity);
					secondarySubBadgeType = GetBadgeType(index, secondaryConfig.MagazineCapacity);
                    break;
                
            // Stability
            case MissionData.eRecommendationStatisticType.Stability:
                    spriteType = UIRecommandView.SpriteType.Stability;
					// Sway is inverted so that lower sway scores higher: a sway of 0.3 is compared
					// as 0.7, which passes a threshold of 0.6.
					primarySubBadgeType = GetBadgeType(index, 1 - primaryConfig.Sway);
					secondarySubBadgeType = GetBadgeType(index, 1 - secondaryConfig.Sway);
                    break;
                
            // Infrared
            case MissionData.eRecommendationStatisticType.Infrared:
                    spriteType = UIRecommandView.SpriteType.Infrared;
                
                    // 获取玩家所有武器是否升级了红外
                    Weapon.RangedWeaponUpgradeSet primarySet = primaryTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Infrared);
                    // When only one weapon owns an infrared upgrade set, its battery life is used
                    // for both sub-badges; the type check below can still turn either one red.
                    Weapon.RangedWeaponUpgradeSet secondarySet = secondaryTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Infrared);
                    if (primarySet == null && secondarySet == null)
                    {
                        if (m_missionData.GetRecommendationPriority(index) == MissionData.eRecommendationPriority.Recommendation)
                        {
                            badgeType = UIRecommandView.BadgeType.Yellow;
                        }
                        else if (m_missionData.GetRecommendationPriority(index) == MissionData.eRecommendationPriority.Requirement)
                        {
                            badgeType = UIRecommandView.BadgeType.Red;
                        }
                    }
                    else if (primarySet != null && secondarySet != null)
                    {
						// A longer battery life is better, so the same greater-or-equal test
						// applies as is.
						primarySubBadgeType = GetBadgeType(index, primaryConfig.BatteryLife);
						secondarySubBadgeType = GetBadgeType(index, secondaryConfig.BatteryLife);
                    }
                    else if (primarySet != null)
                    {
						primarySubBadgeType = GetBadgeType(index, primaryConfig.BatteryLife);
						secondarySubBadgeType = GetBadgeType(index, primaryConfig.BatteryLife);
                    }
                    else
                    {
						primarySubBadgeType = GetBadgeType(index, secondaryConfig.BatteryLife);
						secondarySubBadgeType = GetBadgeType(index, secondaryConfig.BatteryLife);
                    }
                    break;
        }
		
		// 武器类型需求
		bool needChangeWeapon = false;
		RangedWeaponConfig.eWeaponType weaponType = MissionData.GetRecommendationWeaponType(recType);
		// The target type is overwritten on each call, so after UpdateRecommandView it holds the
		// type of the last shown recommendation; the tip's buttons set it again from the selected one.
		m_targetWeaponType = weaponType;
		
		MissionData.eRecommendationPriority priority = m_missionData.GetRecommendationPriority(index);
		
		// 武器类型 没有
		bool primaryWeaponOk = true;
		// A weapon of another type is red whatever its stat scored. For example, a green damage
		// score on a shotgun primary against a rifle recommendation becomes red, and the overall
		// badge then depends on the secondary.
		if (weaponType != primaryConfig.WeaponType)
		{
			primarySubBadgeType = UIRecommandView.BadgeType.Red;
			primaryWeaponOk = false;
		}
		
		// 武器类型 没有
		bool secondaryWeaponOk = true;
		if (weaponType != secondaryConfig.WeaponType)
		{
			secondarySubBadgeType = UIRecommandView.BadgeType.Red;
			secondaryWeaponOk = false;
		}

		Debug.Log("badge1 = " + primarySubBadgeType);
		Debug.Log("badge2 = " + secondarySubBadgeType);

		// 子图标 有绿色
		if (primarySubBadgeType == UIRecommandView.BadgeType.Green || 
			secondarySubBadgeType == UIRecommandView.BadgeType.Green)
		{
			// Either weapon meeting the threshold while having the right type is enough for a
			// green badge.
			badgeType = UIRecommandView.BadgeType.Green;
		}
		// 主武器满足
		else if (primaryWeaponOk)
		{
			// Worked case: the primary has the right type and scores yellow, the secondary has
			// another type and is red; neither is green and primaryWeaponOk holds, so the badge is
			// yellow.
			badgeType = primarySubBadgeType;
		}
		// 副武器满足
		else if (secondaryWeaponOk)
		{
			badgeType = secondarySubBadgeType;
		}
		// 两把武器都不满足
		else
		{
		    Debug.Log("current_P_config.WeaponType = " + primaryConfig.WeaponType);
            Debug.Log("current_S_config.WeaponType = " + secondaryConfig.WeaponType);
            Debug.Log("weaponType = " + weaponType);
		    
			// needChangeWeapon is only set in this branch; UpdateTipView uses it to show the
			// change button. Any other priority leaves badgeType as set above.
			needChangeWeapon = true;
			// 需要武器升级和需要武器切换，只显示切换武器的需求
			if (priority == MissionData.eRecommendationPriority.Requirement)
			{
				badgeType = UIRecommandView.BadgeType.Red;
			}
			else if (priority == MissionData.eRecommendationPriority.Recommendation)
			{
				badgeType = UIRecommandView.BadgeType.Yellow;
			}
		}
        
        
        // recIdx and missionData let UpdateTipView fetch the recommendation text and priority
        // later.
        UIRecommandView.UIRecommandViewData data = new UIRecommandView.UIRecommandViewData()
        {
            spriteType = spriteType,
            badge = badgeType,
        };
        data.missionData = m_missionData;
        data.recIdx = index;
		data.needChangeWeapon = needChangeWeapon;
        
        return data;
    } // RecommandViewData
    
    /// <summary>
    /// Green when current reaches the mission threshold, otherwise yellow for a recommendation and
    /// red for a requirement; any other priority counts as green. With a threshold of 50 and damage
    /// 40, a requirement gives red and a recommendation gives yellow; damage 50 gives green.
    /// </summary>
    private UIRecommandView.BadgeType GetBadgeType(int index, float current)
    {
        // 满足
        if (current >= m_missionData.GetRecommendationQualify(index))
        {
            return UIRecommandView.BadgeType.Green;
        }
        else if(m_missionData.GetRecommendationPriority(index) == MissionData.eRecommendationPriority.Recommendation)
        {
            return UIRecommandView.BadgeType.Yellow;
        }
        else if(m_missionData.GetRecommendationPriority(index) == MissionData.eRecommendationPriority.Requirement)
        {
            return UIRecommandView.BadgeType.Red;
        }
        
        return UIRecommandView.BadgeType.Green;
    }
    
    /// <summary>
    /// Builds the weapon's stats as owned: the combined base data from its config table, then the
    /// config for the current stage of each upgrade type merged in with Combine, in upgrade type
    /// order.
    /// </summary>
    private RangedWeaponConfig GetWeaponCurrentConfig(string weapon_name)
    {
        Weapon.RangedWeaponConfigTable weaponConfigTable = ConfigDataManager.Instance.GetRangedWeaponConfigTable(weapon_name);
		RangedWeaponConfig current_weaponConfig = weaponConfigTable.CalcCombinedBaseData();
		Weapon.Inventory itemInventory = PlayerData.Instance.WeaponInventory;
		for (int iBonus = 0; iBonus < 9; ++iBonus)
		{
			// The loop covers upgrade type values 1 to 9; types the weapon has no set for, and
			// stages without a config, are skipped.
			RangedWeaponConfig.eUpgradeType upgradeType = (RangedWeaponConfig.eUpgradeType) (1 + iBonus);
			int maxStage = itemInventory.GetMaxUpgradeStageOwnedForItem(weapon_name, upgradeType);
			int currentStage = itemInventory.GetUpgradeForItem(weapon_name, upgradeType);
			
			Weapon.RangedWeaponUpgradeSet upgradeSet = weaponConfigTable.GetUpgradeSet(upgradeType);
			if (upgradeSet == null)
				continue;
			RangedWeaponConfig upgradeConfig = upgradeSet.GetUpgrade(currentStage);
			if (upgradeConfig == null)
				continue;
			
			current_weaponConfig.Combine(upgradeConfig);
		}
        return current_weaponConfig;
    }
} // MissionDescriptionView
