/*
 * Drives the weapon loadout page. It shows the primary and secondary weapons with name, current
 * and maximum damage and a star rating. It also puts a model of the primary weapon in the display
 * girl's right hand. OnEnable reads both slots from PlayerData, fills the panes, and then builds
 * the held model from the primary name. Swapping slots writes back to PlayerData and repeats both
 * steps. Each navigation button hides this page, and OnDisable then hides the girl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Weapon;

/// <summary>
/// 武器配置界面
/// </summary>
public class WeaponMainController : MonoBehaviour
{
    /// <summary>
    /// 显示枪械的模型对象，使用girl prefab的对象
    /// </summary>
    public WeaponGirl weaponGirl;
    /// <summary>
    /// Each pane needs children named Weapon, Name, CurDamage, MaxDamage and Stars, the last with
    /// at least five children, because InitPanes looks them up by name and by child index.
    /// </summary>
    public GameObject PrimaryPane;
    public GameObject SecondaryPane;
    /// <summary>
    /// 升级菜单面板
    /// </summary>
    public WeaponUpgradeController ScrUpgradePage;
    /// <summary>
    /// Item names of the two slots; the names also serve as icon sprite names, and the primary one
    /// picks the held model and its display data.
    /// </summary>
    string m_primaryWeapon;
    string m_secondaryWeapon;
    /// <summary>
    /// The model instantiated into the girl's right hand slot; SetHoldingWeapon destroys the
    /// previous one before making another, so only one exists at a time.
    /// </summary>
    GameObject m_holdingWeapon;
    List<System.Object> m_gunDisplayDataList;
    RangedWeaponConfig.eWeaponType selectWeaponType;
	
	/// <summary>
	/// Seconds left in which Update keeps re-snapping the held model; SetHoldingWeapon sets it to
	/// 1.
	/// </summary>
	float setTime;

    /// <summary>
    /// Runs on every activation, so coming back from the shop or upgrade page refreshes the panes
    /// and the model. InitPanes must run first because SetHoldingWeapon reads m_primaryWeapon,
    /// which InitPanes sets.
    /// </summary>
    void OnEnable()
    {
        if (weaponGirl != null)
        {
            weaponGirl.gameObject.SetActive(true);
        }
        InitPanes();
        SetHoldingWeapon();
    }
	
	void OnDisable()
    {
        if (weaponGirl != null)
        {
            weaponGirl.gameObject.SetActive(false);
        }
    }
	
	/// <summary>
	/// Start runs once per component, so the page view event is sent on the first activation only,
	/// not on each OnEnable.
	/// </summary>
	void Start ()
	{
	    Umeng.Analytics.Event("Page", "WeaponShowPage");
	}
	
	void Update()
	{
		// For one second, each frame puts the held model back at the right weapon marker's local
		// position and aims it along the vector from the right marker to the left one.
		if(setTime > 0)
		{
			setTime -= Time.deltaTime;
            m_holdingWeapon.transform.localPosition = weaponGirl.showGirl.rightWeapon.transform.localPosition;
            m_holdingWeapon.transform.forward = weaponGirl.showGirl.leftWeapon.transform.position - weaponGirl.showGirl.rightWeapon.transform.position;
		}
	}
	
	void InitPanes()
	{
        m_primaryWeapon = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary);
        m_secondaryWeapon = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);
        PrimaryPane.FindChildByName("Weapon").GetComponent<UISprite>().spriteName = m_primaryWeapon;
        SecondaryPane.FindChildByName("Weapon").GetComponent<UISprite>().spriteName = m_secondaryWeapon;
		// The current config reflects the player's upgrades and the max config the fully upgraded
		// weapon; their Damage values fill CurDamage and MaxDamage.
		RangedWeaponConfig primaryConfig = GetWeaponData.GetWeaponCurrentConfig(m_primaryWeapon);
        RangedWeaponConfig primaryMaxConfig = GetWeaponData.GetWeaponMaxConfig(m_primaryWeapon);

		RangedWeaponConfig secondaryConfig = GetWeaponData.GetWeaponCurrentConfig(m_secondaryWeapon);
        RangedWeaponConfig secondaryMaxConfig = GetWeaponData.GetWeaponMaxConfig(m_secondaryWeapon);

        PrimaryPane.FindChildByName("Name").GetComponent<UILabel>().text = primaryConfig.DisplayName;
        SecondaryPane.FindChildByName("Name").GetComponent<UILabel>().text = secondaryConfig.DisplayName;
        PrimaryPane.FindChildByName("CurDamage").GetComponent<UILabel>().text = primaryConfig.Damage.ToString();
        SecondaryPane.FindChildByName("CurDamage").GetComponent<UILabel>().text = secondaryConfig.Damage.ToString();
        PrimaryPane.FindChildByName("MaxDamage").GetComponent<UILabel>().text = primaryMaxConfig.Damage.ToString();
        SecondaryPane.FindChildByName("MaxDamage").GetComponent<UILabel>().text = secondaryMaxConfig.Damage.ToString();

        // Turns on the first N of five star children and turns off the rest; for level A,
        // GetStarNum returns 3, so children 0 to 2 show and 3 and 4 hide. The secondary pane
        // repeats this below.
        GameObject primary_star = PrimaryPane.FindChildByName("Stars");
        int primary_real_star = GetStarNum(SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig(m_primaryWeapon));
        for (int i = 0; i < 5; i++)
        {
            if (i < primary_real_star)
            {
                primary_star.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                primary_star.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        GameObject secondary_star = SecondaryPane.FindChildByName("Stars");
        int secondary_real_star = GetStarNum(SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig(m_secondaryWeapon));
        for (int i = 0; i < 5; i++)
        {
            if (i < secondary_real_star)
            {
                secondary_star.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                secondary_star.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
	
	void SetHoldingWeapon()
    {
        // Only the primary weapon goes in hand; its base config supplies the type, asset key, fire
        // loop and model.
        Weapon.RangedWeaponConfigTable weaponConfigTable = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(m_primaryWeapon);
        RangedWeaponConfig baseWeaponConfig = weaponConfigTable.GetBaseConfigData();
        selectWeaponType = baseWeaponConfig.WeaponType;

        // Destroy Holding Weapon. 
        if (m_holdingWeapon != null)
        {
            GameObject.Destroy(m_holdingWeapon);
        }
        // Instaniate new Holding weapon.
        RangedWeaponAssetData weaponAssetData = null;
        weaponAssetData = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetWeaponAssetData(baseWeaponConfig.AssetKey);
        // ModelPath must name a GameObject under a Resources folder, since Resources.Load is what
        // fetches it.
        GameObject src = (GameObject)Resources.Load(weaponAssetData.ModelPath);
        m_holdingWeapon = GameObject.Instantiate(src) as GameObject;

        WeaponInfo weapon_info = m_holdingWeapon.GetComponent<WeaponInfo>();
        // Parenting to the right hand slot makes the localPosition and localEulerAngles values
        // below relative to that hand.
        m_holdingWeapon.transform.parent = weaponGirl.showGirl.rightHandSlot;

        // Gives the girl the model and base config, uses the weapon's auto fire loop as her shoot
        // timing and resets fxIdx to 0.
        weaponGirl.showGirl.ChangeWeapon(m_holdingWeapon.transform, baseWeaponConfig);
        weaponGirl.showGirl.SetShootTime(baseWeaponConfig.AutoFireLoop);
        weaponGirl.showGirl.fxIdx = 0;

        // Find returns null when no entry's GunName equals the primary name, and the next lines
        // read this result directly, so the primary weapon needs an entry.
        ShopGunAdditionalData primaryData = (ShopGunAdditionalData)GetGunDisplayDataByName(m_primaryWeapon);

        // The locator pose from the display data is applied first. The position is then set to the
        // right marker's local position, and setting forward from the right marker toward the left
        // decides the final rotation.
        m_holdingWeapon.transform.localPosition = primaryData.GirlLocatorPos;
        m_holdingWeapon.transform.localEulerAngles = primaryData.GirlLocatorEuler;

        // Holding on weapon.
		m_holdingWeapon.transform.localPosition = weaponGirl.showGirl.rightWeapon.transform.localPosition;

        m_holdingWeapon.transform.forward = weaponGirl.showGirl.leftWeapon.transform.position - weaponGirl.showGirl.rightWeapon.transform.position;

		setTime = 1.0f;
    }
	
	/// <summary>
	/// Builds stats and attachment models for a weapon instance. It derives three configs from the
	/// combined base data. Then, for the sight, muzzle and magazine, it picks an upgrade, loads its
	/// model and attaches it at the matching hot spot.
	/// </summary>
	void AssembleWeapon(WeaponInfo weapon_info)
    {
        GameObject target = weapon_info.gameObject;
        if (weapon_info != null)
        {
            Weapon.Inventory _playerInventory = PlayerData.Instance.WeaponInventory;
            RangedWeaponConfig stockConfig = weapon_info.ConfigData.CalcCombinedBaseData();
            RangedWeaponConfig curConfig = weapon_info.ConfigData.CalcCombinedBaseData();
            RangedWeaponConfig maxConfig = weapon_info.ConfigData.CalcCombinedBaseData();
            // Casting 1 + i walks upgrade type values 1 through 9; each type that has a set adds
            // its highest possible stage to maxConfig.
            for (int i = 0; i < 9; i++)
            {
                RangedWeaponConfig.eUpgradeType upgradeType = (RangedWeaponConfig.eUpgradeType)(1 + i);
                Weapon.RangedWeaponUpgradeSet upgradeSet = weapon_info.ConfigData.GetUpgradeSet(upgradeType);
                if (upgradeSet != null)
                {
                    RangedWeaponConfig upgrade = upgradeSet.GetUpgrade(upgradeSet.MaxUpgradeStagePossible);
                    if (upgrade != null)
                    {
                        maxConfig.Combine(upgrade);
                    }
                }
            }
            // An owned weapon adds the player's stage of every upgrade type to curConfig; an
            // unowned one uses the stock config as is.
            if (_playerInventory.HasItem(weapon_info.WeaponName))
            {
                for (int i = 0; i < 9; i++)
                {
                    RangedWeaponConfig.eUpgradeType upgradeType = (RangedWeaponConfig.eUpgradeType)(1 + i);
                    int playerUpgradeStage = _playerInventory.GetUpgradeForItem(weapon_info.WeaponName, upgradeType);
                    Weapon.RangedWeaponUpgradeSet upgradeSet = weapon_info.ConfigData.GetUpgradeSet(upgradeType);

                    if (upgradeSet != null)
                    {
                        RangedWeaponConfig upgrade = upgradeSet.GetUpgrade(playerUpgradeStage);
                        if (upgrade != null)
                        {
                            curConfig.Combine(upgrade);
                        }
                    }
                }
            }
            else
            {
                curConfig = stockConfig;
            }

            //load sight;
            Weapon.RangedWeaponUpgradeSet sightUpgradeSet = weapon_info.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Sight);
            RangedWeaponConfig sightUpgrade = null;
            // -1 means no owned level, and then the config's base sight upgrade is used; for
            // example, an owned weapon at sight stage 2 loads upgrade 2 of the sight set.
            int sightLevel = -1;
            if (_playerInventory.HasItem(weapon_info.WeaponName))
            {
                sightLevel = _playerInventory.GetUpgradeForItem(weapon_info.WeaponName, RangedWeaponConfig.eUpgradeType.Sight);
            }
            if (sightLevel > -1)
            {
                sightUpgrade = sightUpgradeSet.GetUpgrade(sightLevel);
            }
            else
            {
                sightUpgrade = weapon_info.ConfigData.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Sight);
            }

            // The model path comes from the upgrade's asset key. The old asset is destroyed
            // immediately and the new instance is attached at the Sight hot spot; with no upgrade,
            // the existing asset is destroyed.
            if (sightUpgrade != null)
            {
                SightAssetData sight_asset_data = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetSightAssetData(sightUpgrade.AssetKey);
                string sightPath = sight_asset_data.ModelPath;
                Assert.Check(!string.IsNullOrEmpty(sightPath));
                Debug.Log("sightPath" + sightPath);
                GameObject lp = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(sightPath, typeof(GameObject));
                GameObject sightobj = GameObject.Instantiate(lp) as GameObject;
                weapon_info.Sight.AssetData = sight_asset_data;


                if (weapon_info.Sight.Asset != null)
                {
                    GameObject.DestroyImmediate(weapon_info.Sight.Asset);
                }

                weapon_info.Sight.SetAsset(sightobj);
                weapon_info.Sight.AttachTo(weapon_info.gameObject, weapon_info.HotSpots[RangedWeaponHotSpots.eType.Sight]);
            }
            else
            {
                GameObject.DestroyImmediate(weapon_info.Sight.Asset);
            }

            //load muzzleAttach
            sightUpgradeSet = weapon_info.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Muzzle);
            sightUpgrade = null;
            sightLevel = -1;
            if (_playerInventory.HasItem(weapon_info.WeaponName))
            {
                sightLevel = _playerInventory.GetUpgradeForItem(weapon_info.WeaponName, RangedWeaponConfig.eUpgradeType.Muzzle);
            }
            if (sightLevel > -1)
            {
                sightUpgrade = sightUpgradeSet.GetUpgrade(sightLevel);
            }
            else
            {
                sightUpgrade = weapon_info.ConfigData.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Muzzle);
            }

            if (sightUpgrade != null)
            {
                MuzzleAttachmentAssetData muzaad = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetMuzzleAttachmentAssetData(sightUpgrade.AssetKey);
                string sightPath = muzaad.ModelPath;
                Assert.Check(!string.IsNullOrEmpty(sightPath));
                Debug.Log("muzzlePath" + sightPath);
                GameObject lp = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(sightPath, typeof(GameObject));
                GameObject sightobj = GameObject.Instantiate(lp) as GameObject;
                weapon_info.MuzzleAttachment.AssetData = muzaad;


                if (weapon_info.MuzzleAttachment.Asset != null)
                {
                    GameObject.DestroyImmediate(weapon_info.MuzzleAttachment.Asset);
                }

                weapon_info.MuzzleAttachment.SetAsset(sightobj);
                weapon_info.MuzzleAttachment.AttachTo(weapon_info.gameObject, weapon_info.HotSpots[RangedWeaponHotSpots.eType.Muzzle]);
            }
            else
            {
                GameObject.DestroyImmediate(weapon_info.MuzzleAttachment.Asset);
            }


            sightUpgradeSet = weapon_info.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Magazine);
            sightUpgrade = null;
            sightLevel = -1;
            if (_playerInventory.HasItem(weapon_info.WeaponName))
            {
                sightLevel = _playerInventory.GetUpgradeForItem(weapon_info.WeaponName, RangedWeaponConfig.eUpgradeType.Magazine);
            }
            if (sightLevel > -1)
            {
                sightUpgrade = sightUpgradeSet.GetUpgrade(sightLevel);
            }
            else
            {
                sightUpgrade = weapon_info.ConfigData.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Magazine);
            }

            if (sightUpgrade != null)
            {
                // Magazine paths come from an AssetPath record, so Path is read rather than
                // ModelPath.
                AssetPath muzaad = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetMagazineAssetPath(sightUpgrade.AssetKey);
                string sightPath = muzaad.Path;
                Assert.Check(!string.IsNullOrEmpty(sightPath));
                Debug.Log("magazinePath" + sightPath);
                GameObject lp = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(sightPath, typeof(GameObject));
                GameObject sightobj = GameObject.Instantiate(lp) as GameObject;


                if (weapon_info.Magazine.Asset != null)
                {
                    GameObject.DestroyImmediate(weapon_info.Magazine.Asset);
                }

                weapon_info.Magazine.SetAsset(sightobj);
                weapon_info.Magazine.AttachTo(weapon_info.gameObject, weapon_info.HotSpots[RangedWeaponHotSpots.eType.Magazine]);
            }
            else
            {
                GameObject.DestroyImmediate(weapon_info.Magazine.Asset);
            }
        }
    }

    /// <summary>
    /// Loads the shop display data on the first call and searches it linearly, returning the first
    /// entry whose GunName matches or null. Every loaded element must be a ShopGunAdditionalData
    /// for the cast in the predicate to succeed.
    /// </summary>
    public System.Object GetGunDisplayDataByName(string weapon_name)
    {
        if (m_gunDisplayDataList == null)
        {
            m_gunDisplayDataList = ConfigDataUtil.LoadAndImportData(SingletonSpawningMonoBehaviour<AssetManager>.Instance.ResourceManager, "Data/Shop/ShopGunAdditionalData");
        }
        return m_gunDisplayDataList.Find((System.Object data) =>
        {
            return ((ShopGunAdditionalData)data).GunName == weapon_name;
        });
    }
	
	/// <summary>
	/// Swaps the names and writes both back before refreshing, because InitPanes rereads the slots
	/// from PlayerData. If primary was X and secondary Y, the hand then shows Y.
	/// </summary>
	public void SwitchGunPosition()
	{
		// Exchange Two Gun.
		string tmpName = m_primaryWeapon;
		m_primaryWeapon = m_secondaryWeapon;
		m_secondaryWeapon = tmpName;
		
		PlayerData.Instance.SetWeaponForSlot(m_primaryWeapon, PlayerData.eWeaponSlot.Primary);
        PlayerData.Instance.SetWeaponForSlot(m_secondaryWeapon, PlayerData.eWeaponSlot.Secondary);
		InitPanes();
		SetHoldingWeapon();
	}
    /// <summary>
    /// 进入主武器商店
    /// </summary>
    public void EnterPrimaryWeaponShop()
    {
        EnterWeaponShop();
    }
    /// <summary>
    /// 进入副武器商店
    /// </summary>
    public void EnterSecondaryWeaponShop()
    {
        EnterWeaponShop();
    }
    /// <summary>
    /// 进入武器商店
    /// </summary>
    public void EnterWeaponShop()
    {
        // Asks the top menu for the weapon shop page, then hides this page, which also hides the
        // girl via OnDisable.
        SingletonMonoBehaviour<Main>.Instance.TopMenu.ToGameWeaponShop(GameShop.PageType.Weapon);

        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 进入主武器升级菜单
    /// </summary>
    public void EnterPrimaryWeaponUpgradeMenu()
    {
        EnterUpgradeMenu(m_primaryWeapon);
    }
    /// <summary>
    /// 进入副武器升级菜单
    /// </summary>
    public void EnterSecondaryWeaponUpgradeMenu()
    {
        EnterUpgradeMenu(m_secondaryWeapon);
    } 
	
	/// <summary>
    /// 进入武器升级菜单
    /// </summary>
    void EnterUpgradeMenu(string weapon_name)
    {
		// GameObject.Find searches by name on each call, so an active object named TopMenu must
		// exist.
		TopMenu topMenu = GameObject.Find("TopMenu").GetComponent<TopMenu>();
		topMenu.ToWeaponUpGradePage();
	    
        // This page hides itself, then the upgrade page is activated before being told which
        // weapon to show.
        this.gameObject.SetActive(false);
		ScrUpgradePage.gameObject.SetActive(true);
        ScrUpgradePage.InitUpgradeWithWeapon(weapon_name);
    }

	/// <summary>
    /// 武器开始
    /// </summary>
	public void StartGame()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_next, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		TopMenu topMenu = GameObject.Find("TopMenu").GetComponent<TopMenu>();
		// LastIsMission chooses the mission panel or the kill mode panel. In both branches the
		// menu index is appended only when PageList is not null, and this page then hides.
		if(PlayerData.Instance.LastIsMission){
			
			// During the UIPlayer tutorial step, pressing start also advances the tutorial UI
			// found under TeachMenu.
			if(SingletonMonoBehaviour<Main>.Instance.TeachManager.State== TeachManager.TeachState.UIPlayer)
			{
				GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachUI.NextButton();
			}
			
			topMenu.PageList?.Add((int)TopMenu.MenuIndex.MissionMenu);

	        topMenu.MainMenu.missionPanel.gameObject.SetActive(true);
	        this.gameObject.SetActive(false);
		}else{
			
			topMenu.PageList?.Add((int)TopMenu.MenuIndex.ChooseMode);

	        topMenu.MainMenu.killPanel.gameObject.SetActive(true);
	        this.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Maps the letter grade to stars as C 1, B 2, A 3, S 4 and SS 5; any other value, null
	/// included, falls back to 1.
	/// </summary>
	int GetStarNum(RangedWeaponConfig config)
    {
        int weapon_min_star = 1;
        if (config.WeaponLevel == "C")
        {
            weapon_min_star = 1;
        }
        else if (config.WeaponLevel == "B") 
        {
            weapon_min_star = 2;
        }
        else if (config.WeaponLevel == "A")
        {
            weapon_min_star = 3;
        }
        else if (config.WeaponLevel == "S")
        {
            weapon_min_star = 4;
        }
        else if (config.WeaponLevel == "SS")
        {
            weapon_min_star = 5;
        }
        return weapon_min_star;
    }
}
