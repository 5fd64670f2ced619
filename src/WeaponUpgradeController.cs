/*
 * Runs the upgrade page for one weapon. InitUpgradeWithWeapon stores the name and config table and
 * asks the info, attribute and button panes to fill themselves. StartUpgrade sets IsUpgrading,
 * which the panes read to animate, and Update clears it after two seconds.
 */
using UnityEngine;

/// <summary>
/// 武器升级
/// </summary>
public class WeaponUpgradeController : MonoBehaviour
{
    /// <summary>
    /// 武器信息
    /// </summary>
    public WeaponUpgradeInfo       ScrWeaponUpgradeInfo;
    /// <summary>
    /// 武器属性列表
    /// </summary>
    public Attributes              ScrAttributesList;
    /// <summary>
    /// 下方按钮面板
    /// </summary>
    public UpgradeButtonPane       ScrButtonPane;

    string                          m_weaponName;
    /// <summary>
    /// Set from the tab's sibling index plus one, so the first tab is upgrade type 1.
    /// </summary>
    public RangedWeaponConfig.eUpgradeType UpgradeType;
    public Weapon.RangedWeaponConfigTable  WeaponTable;
    public bool                     IsUpgrading;
    float m_upgradeCounter;

    /// <summary>
    /// 武器名称
    /// </summary>
    public string WeaponName
    {
        get
        {
            return m_weaponName;
        }
    }

	void Start ()
	{
	    Umeng.Analytics.Event("Page", "WeaponUpGradePage");
	}
	
	void Update ()
    {
        if (IsUpgrading)
        {
            m_upgradeCounter += Time.deltaTime;
            // The first frame past 2 seconds ends the upgrade; StartUpgrade resets the counter to
            // 0.
            if (m_upgradeCounter > 2)
            {
                UpgradeFinish();
            }
        }
	}
	
	/// <summary>
    /// 通过武器名称来初始化升级菜单
    /// </summary>
    public void InitUpgradeWithWeapon(string weapon_name)
    {
        // The name must be set before the panes fill, since SetWeaponInfo reads WeaponName from
        // this controller.
        m_weaponName = weapon_name;
        WeaponTable = Weapon.Factory.GetWeaponConfigTable(m_weaponName);
        ScrWeaponUpgradeInfo.SetWeaponInfo();
        ScrAttributesList.InitAttributesWithWeapon();
        ScrButtonPane.InitButtonPane();
        // Invoke finds the method by its string name after 0.01 seconds, so renaming
        // readAttributesWithWeapon breaks this second attribute refresh.
        Invoke("readAttributesWithWeapon", 0.01f);
    }

    public void readAttributesWithWeapon()
    {
        ScrAttributesList.InitAttributesWithWeapon();
    }
    /// <summary>
    /// 切换武器升级类型
    /// </summary>
    public void SwitchWeaponItem(GameObject obj)
    {
        // The index plus one matches the 1-based upgrade type values; a third tab at index 2
        // selects type 3.
        UpgradeType = (RangedWeaponConfig.eUpgradeType)(obj.transform.GetSiblingIndex() + 1);
        ScrButtonPane.InitButtonPane();
    }
	
	public void StartUpgrade()
	{
        IsUpgrading = true;
        m_upgradeCounter = 0;
		ScrButtonPane.StartupgradeMove();
		ScrWeaponUpgradeInfo.StartUpgradeWeaponSpr();
		ScrAttributesList.StartUpgradeMove();
	}

    public void UpgradeFinish()
    {
        IsUpgrading = false;
    }
}
