/*
 * Drives the weapon-upgrade attribute panel: one grid pane per upgrade type, each showing a stat
 * value and a row of stage bars, with an "Add" badge on the selected pane that shows the next
 * stage's gain. InitAttributesWithWeapon shows the panes whose type has an upgrade set, builds
 * their bars through InitAttribute and UpdateAttribute, and selects the first visible one.
 * SelectAttribute restyles every pane through ReplacePane and works out the gain and the from/to
 * stat values for the selected type. After StartUpgradeMove, Update shrinks and fades the badge
 * while the labels count toward the new value. It then slides the badge back in and reselects the
 * pane, so its text reflects the stage now stored.
 */
using UnityEngine;
using System.Collections.Generic;
using Weapon;

public class Attributes : MonoBehaviour {

    /// <summary>
    /// Supplies the weapon name, its config table, the selected upgrade type and the IsUpgrading
    /// flag that gates all animation in Update.
    /// </summary>
    public WeaponUpgradeController ScrUpgradeController;
    [HideInInspector]
    public GameObject SelectedItem;
    private UIGrid m_grid;
    /// <summary>
    /// Grid children captured once in Awake; entry i is the pane for upgrade type i + 1, the same
    /// mapping ReplacePane and InitAttribute derive from each pane's sibling index.
    /// </summary>
    private List<Transform> m_attriList;
    /// <summary>
    /// The selected pane's Add badge. ReplacePane reassigns it only when the selected type is below
    /// its maximum stage, so StartUpgradeMove needs an earlier SelectAttribute to have set it.
    /// </summary>
    private UISprite m_selectedAdditionalItem;
    private UILabel m_selectedAdditionalLabel;
    /// <summary>
    /// Start and end local positions of the badge slide-in, set by UpgradeMoveStage2.
    /// </summary>
    private Vector3 _from, _to;
    /// <summary>
    /// Drives the 0.8 s shrink, fade and value count of the badge.
    /// </summary>
    private MathUtil.InterpFloat m_addMoveTimer = new MathUtil.InterpFloat();
    /// <summary>
    /// Drives the 0.3 s eased slide-in that follows the shrink.
    /// </summary>
    private MathUtil.InterpFloat m_addMoveTimer1 = new MathUtil.InterpFloat();
    /// <summary>
    /// Gain shown on the badge when the animation starts; Update lerps it down to 0.
    /// </summary>
    private float _addValue = 0;
    private UILabel m_selectedValueLabel;
    /// <summary>
    /// Raw config values, before display conversion, that the selected stat label counts between.
    /// </summary>
    private float _attriValueFrom, _attriValueTo;

    void Awake()
    {
        // Collected in Awake so the list exists before InitAttributesWithWeapon or SelectAttribute
        // index into it.
        m_grid = GetComponent<UIGrid>();
        m_attriList = m_grid.GetChildList();
    }
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        // Nothing animates unless the controller reports an upgrade in progress; both timers
        // simply pause otherwise.
        if (ScrUpgradeController.IsUpgrading)
        {
            if (!m_addMoveTimer.IsDone())
            {
                m_addMoveTimer.Update(Time.deltaTime);
                // Timer progress goes from 0 to 1 while scale and alpha go from 1 to 0, so at 0.5
                // the badge is half size and half transparent.
                float selected_size = Mathf.Lerp(1, 0, m_addMoveTimer.Get());
                m_selectedAdditionalItem.transform.localScale = new Vector3(selected_size, selected_size, selected_size);
                m_selectedAdditionalItem.alpha = Mathf.Lerp(1, 0, m_addMoveTimer.Get());

                // The badge number counts down to zero while the stat label counts from the old
                // raw value to the new one; AttriValueChange converts both into the display format
                // of the current type.
                float add_value = Mathf.Lerp(_addValue, 0, m_addMoveTimer.Get());
                float attri_value = Mathf.Lerp(_attriValueFrom, _attriValueTo, m_addMoveTimer.Get());
                AttriValueChange(attri_value,add_value);
                // Checked again after the timer update so the stage change happens in the same
                // frame the first timer finishes: the slide-in timer starts, then SelectAttribute
                // recomputes the badge text and targets from the stage now stored in the
                // inventory.
                if (m_addMoveTimer.IsDone())
                {
                    UpgradeMoveStage2();
                    SelectAttribute(SelectedItem);
                }
            }
            // Runs independently of the first timer, so the badge only moves once
            // UpgradeMoveStage2 has reset this timer.
            if (!m_addMoveTimer1.IsDone())
            {
                m_addMoveTimer1.Update(Time.deltaTime);
                m_selectedAdditionalItem.transform.localPosition = Vector3.Lerp(_from, _to, m_addMoveTimer1.Get());
            }
        }
    }

    public void InitAttributesWithWeapon()
    {
        int first_index = -1;
        // Walks the first nine panes; pane i stands for upgrade type i + 1.
        for (int i = 0; i < 9; i++)
        {
            RangedWeaponConfig.eUpgradeType type = (RangedWeaponConfig.eUpgradeType)(i + 1);
            GameObject attri_obj = m_attriList[i].gameObject;
            // A pane is hidden when the weapon table has no upgrade set for its type, and the
            // Muzzle pane is always hidden.
            if ((ScrUpgradeController.WeaponTable.GetUpgradeSet(type) == null) || (type == RangedWeaponConfig.eUpgradeType.Muzzle))
            {
                attri_obj.SetActive(false);
            }
            else
            {
                attri_obj.SetActive(true);
                InitAttribute(attri_obj);
                // Remembers the first visible pane so it becomes the default selection.
                if (first_index == -1)
                {
                    first_index = i;
                }
            }
        }
        // Lays out the grid again now that some panes may be inactive, before picking the default
        // child.
        m_grid.Reposition();
        SelectedItem = m_grid.GetChild(first_index).gameObject;
        SelectAttribute(SelectedItem);
    }

    public void SelectAttribute(GameObject obj)
    {
        // The controller is told about the new pane first, so the UpgradeType read below belongs
        // to this pane.
        ScrUpgradeController.SwitchWeaponItem(obj);
        SelectedItem = obj;
        m_selectedValueLabel = obj.FindChildByName("Value").GetComponent<UILabel>();
        // ReplacePane also refreshes m_selectedAdditionalItem and its label, which the upgrade
        // animation uses.
        ReplacePane(obj);
        RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(ScrUpgradeController.UpgradeType);
        // With no upgrade set for the type the pane is restyled, but the badge text and animation
        // targets keep their previous values.
        if (upgrade_set == null)
        {
            return;
        }
        // config_before is the stage now applied and config_after the next one; a null
        // config_after means there is no next stage and nothing below runs, while a null
        // config_before mostly counts as a zero contribution.
        int current_upgrade = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType);
        RangedWeaponConfig current_config = GetWeaponData.GetWeaponCurrentConfig(ScrUpgradeController.WeaponName);
        RangedWeaponConfig config_before = upgrade_set.GetUpgrade(current_upgrade);
        RangedWeaponConfig config_after = upgrade_set.GetUpgrade(current_upgrade + 1);
        if (config_after != null)
        {
            GameObject add_obj = obj.FindChildByName("Add");
            UILabel add_label = add_obj.FindChildByName("Label").GetComponent<UILabel>();
            switch (ScrUpgradeController.UpgradeType)
            {
                case RangedWeaponConfig.eUpgradeType.Barrel:
                    // Shows the rise in 60 / AutoFireLoop. With current AutoFireLoop L = 0.1 and
                    // stage delta d = -0.02, 60 / 0.1 = 600 and 0.02 / 0.08 = 0.25, giving +150,
                    // which equals 60 / 0.08 − 600.
                    float auto_fire_delta = config_after.AutoFireLoop - (config_before == null ? 0 : config_before.AutoFireLoop);
                    add_label.text = "+" + (60 / current_config.AutoFireLoop * ((-auto_fire_delta) / (current_config.AutoFireLoop + auto_fire_delta))).ToString("0") + Localization.Get("转");
                    _addValue = 60 / current_config.AutoFireLoop * ((-auto_fire_delta) / (current_config.AutoFireLoop + auto_fire_delta));
                    _attriValueFrom = current_config.AutoFireLoop;
                    // The target swaps the current stage's contribution for the next stage's:
                    // current − before + after.
                    _attriValueTo = current_config.AutoFireLoop - (config_before == null ? 0 : config_before.AutoFireLoop) + config_after.AutoFireLoop;
                    break;
                case RangedWeaponConfig.eUpgradeType.Muzzle:
                    // Shows the change in Sway as a percentage, taken as an absolute value so it
                    // reads as a gain.
                    add_label.text = "+" + (Mathf.Abs(config_after.Sway - (config_before == null ? 0 : config_before.Sway)) * 100).ToString("0.0") + "%";
                    _addValue = Mathf.Abs(config_after.Sway - (config_before == null ? 0 : config_before.Sway)) * 100;
                    _attriValueFrom = current_config.Sway;
                    _attriValueTo = current_config.Sway - (config_before == null ? 0 : config_before.Sway) + config_after.Sway;
                    break;
                case RangedWeaponConfig.eUpgradeType.Stock:
                    // No "+" is prepended; the sign comes from the ReloadMagazine difference
                    // itself, for example -0.25s.
                    add_label.text = (config_after.ReloadMagazine - (config_before == null ? 0 : config_before.ReloadMagazine)).ToString("0.00") + "s";
                    _addValue = (config_after.ReloadMagazine - (config_before == null ? 0 : config_before.ReloadMagazine));
                    _attriValueFrom = current_config.ReloadMagazine;
                    _attriValueTo = current_config.ReloadMagazine - (config_before == null ? 0 : config_before.ReloadMagazine) + config_after.ReloadMagazine;
                    break;
                case RangedWeaponConfig.eUpgradeType.Sight:
                    // Unlike most types, a missing current-stage config falls back to the whole
                    // current SightMaxPower, and the target is the next stage's SightMaxPower
                    // itself.
                    add_label.text = "+" + (config_after.SightMaxPower - (config_before == null ? current_config.SightMaxPower : config_before.SightMaxPower)).ToString("0.0");
                    _addValue = (config_after.SightMaxPower - (config_before == null ? current_config.SightMaxPower : config_before.SightMaxPower));
                    _attriValueFrom = current_config.SightMaxPower;
                    _attriValueTo = config_after.SightMaxPower;
                    break;
                case RangedWeaponConfig.eUpgradeType.Infrared:
                    // Also falls back to the current value when there is no current-stage config,
                    // so the target then becomes config_after.BatteryLife.
                    add_label.text = "+" + (config_after.BatteryLife - (config_before == null ? current_config.BatteryLife : config_before.BatteryLife)).ToString("0") + "%";
                    _addValue = (config_after.BatteryLife - (config_before == null ? current_config.BatteryLife : config_before.BatteryLife));
                    _attriValueFrom = current_config.BatteryLife;
                    _attriValueTo = current_config.BatteryLife - (config_before == null ? current_config.BatteryLife : config_before.BatteryLife) + config_after.BatteryLife;
                    break;
                // Workmanship, Ammo and Trigger set nothing here, so the previous badge gain and
                // targets remain.
                case RangedWeaponConfig.eUpgradeType.Workmanship:
                    break;
                case RangedWeaponConfig.eUpgradeType.Magazine:
                    // Capacity difference shown unformatted; stages of 30 and 35 rounds give +5.
                    add_label.text = "+" + (config_after.MagazineCapacity - (config_before == null ? 0 : config_before.MagazineCapacity)).ToString();
                    _addValue = (config_after.MagazineCapacity - (config_before == null ? 0 : config_before.MagazineCapacity));
                    _attriValueFrom = current_config.MagazineCapacity;
                    _attriValueTo = current_config.MagazineCapacity - (config_before == null ? 0 : config_before.MagazineCapacity) + config_after.MagazineCapacity;
                    break;
                case RangedWeaponConfig.eUpgradeType.Ammo:
                    break;
                case RangedWeaponConfig.eUpgradeType.Trigger:
                    break;
            }
        }
    }

    void ReplacePane(GameObject obj)
    {
        // Restyles every pane, not just the selected one, so the previously selected pane loses
        // its highlight and badge.
        for (int i = 0; i < m_attriList.Count; i++)
        {
            GameObject item_obj = m_attriList[i].gameObject;
            // The type comes from the pane's sibling index + 1, matching the order
            // InitAttributesWithWeapon uses.
            RangedWeaponConfig.eUpgradeType item_type = (RangedWeaponConfig.eUpgradeType)(item_obj.transform.GetSiblingIndex() + 1);
            int upgrade_item = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, item_type);
            RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(item_type);
            if (item_obj.activeSelf)
            {
                UISprite pane_sprite = item_obj.GetComponent<UISprite>();
                UIButton pane_button = item_obj.GetComponent<UIButton>();
                GameObject pane_add = item_obj.FindChildByName("Add");
                if (item_obj == obj)
                {
                    // Set on both the sprite and the button's normal sprite so the button keeps
                    // this look when it returns to its normal state.
                    pane_sprite.spriteName = "pane4";
                    pane_button.normalSprite = "pane4";
                    GameObject level_list = item_obj.FindChildByName("LevelList");
                    for (int j = 0; j < level_list.transform.childCount; j++)
                    {
                        UISprite level_sprite = level_list.transform.GetChild(j).GetComponent<UISprite>();
                        // Bars up to the current stage are filled, the next bar is marked as the
                        // stage to buy, and the rest are empty: with stage 2 and six bars, bars
                        // 0–2 get bar1, bar 3 bar2 and bars 4–5 bar0.
                        if (j <= upgrade_item)
                        {
                            level_sprite.spriteName = "bar1";
                        }
                        else if (j == upgrade_item + 1)
                        {
                            level_sprite.spriteName = "bar2";
                        }
                        else
                        {
                            level_sprite.spriteName = "bar0";
                        }
                    }
                    // At the maximum stage the badge is hidden, and the badge references keep
                    // pointing at the last pane that had one.
                    if (upgrade_item == upgrade_set.MaxUpgradeStagePossible)
                    {
                        pane_add.SetActive(false);
                    }
                    else
                    {
                        pane_add.SetActive(true);
                        m_selectedAdditionalItem = pane_add.GetComponent<UISprite>();
                        m_selectedAdditionalLabel = pane_add.FindChildByName("Label").GetComponent<UILabel>();
                    }
                }
                else
                {
                    // Unselected panes show only filled and empty bars and never the badge.
                    pane_sprite.spriteName = "pane2";
                    pane_button.normalSprite = "pane2";
                    GameObject level_list = item_obj.FindChildByName("LevelList");
                    for (int j = 0; j < level_list.transform.childCount; j++)
                    {
                        UISprite level_sprite = level_list.transform.GetChild(j).GetComponent<UISprite>();
                        if (j <= upgrade_item)
                        {
                            level_sprite.spriteName = "bar1";
                        }
                        else
                        {
                            level_sprite.spriteName = "bar0";
                        }
                    }
                    pane_add.SetActive(false);
                }
            }
        }
    }

    void InitAttribute(GameObject obj)
    {
        GameObject level_list = obj.FindChildByName("LevelList");
        for (int j = 0; j < level_list.transform.childCount; j++)
        {
            // Destroy takes effect only at the end of the frame, so DetachChildren removes the old
            // bars from the hierarchy right away; otherwise Reposition in UpdateAttribute would
            // lay out the new bars alongside them.
            Destroy(level_list.transform.GetChild(j).gameObject);
        }
        level_list.transform.DetachChildren();
        RangedWeaponConfig.eUpgradeType item_type = (RangedWeaponConfig.eUpgradeType)(obj.transform.GetSiblingIndex() + 1);
        int upgrade_item = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, item_type);
        RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(item_type);
        // One bar per stage from 0 to MaxUpgradeStagePossible inclusive, so a maximum of 5 makes
        // six bars.
        for (int j = 0; j <= upgrade_set.MaxUpgradeStagePossible; j++)
        {
            GameObject refab = Resources.Load("Prefabs/UITPS/LevelBar") as GameObject;
            GameObject level_sprite = NGUITools.AddChild(level_list, refab);
            UISprite level_sprite_component = level_sprite.GetComponent<UISprite>();
            level_sprite_component.depth = 2;
            // Owned stages get bar1; the rest keep the prefab's sprite until ReplacePane restyles
            // them.
            if (j <= upgrade_item)
            {
                level_sprite_component.spriteName = "bar1";
            }
        }
        // UpdateAttribute lays out the new bars and writes the stat text.
        UpdateAttribute(obj);
    }

    void UpdateAttribute(GameObject obj)
    {
        GameObject level_list = obj.FindChildByName("LevelList");
        level_list.GetComponent<UIGrid>().Reposition();
        RangedWeaponConfig.eUpgradeType item_type = (RangedWeaponConfig.eUpgradeType)(obj.transform.GetSiblingIndex() + 1);
        UILabel value_label = obj.FindChildByName("Value").GetComponent<UILabel>();
        // Reads the weapon with all currently stored upgrades applied.
        RangedWeaponConfig current_config = GetWeaponData.GetWeaponCurrentConfig(ScrUpgradeController.WeaponName);
        switch (item_type)
        {
            case RangedWeaponConfig.eUpgradeType.Barrel:
                // AutoFireLoop is shown as 60 / value rounded to a whole number, so 0.1 gives 600.
                value_label.text = (60 / current_config.AutoFireLoop).ToString("0") + Localization.Get("转");
                break;
            case RangedWeaponConfig.eUpgradeType.Muzzle:
                // Sway is shown inverted as a percentage: 0.25 becomes 75.0%.
                value_label.text = ((1 - current_config.Sway) * 100).ToString("0.0") + "%";
                break;
            case RangedWeaponConfig.eUpgradeType.Stock:
                value_label.text = current_config.ReloadMagazine.ToString("0.00") + "s";
                break;
            case RangedWeaponConfig.eUpgradeType.Sight:
                value_label.text = current_config.SightMaxPower.ToString("0.0");
                break;
            case RangedWeaponConfig.eUpgradeType.Infrared:
                value_label.text = current_config.BatteryLife.ToString("0") + "%";
                break;
            // Workmanship, Ammo and Trigger leave the label's existing text.
            case RangedWeaponConfig.eUpgradeType.Workmanship:
                break;
            case RangedWeaponConfig.eUpgradeType.Magazine:
                value_label.text = current_config.MagazineCapacity.ToString();
                break;
            case RangedWeaponConfig.eUpgradeType.Ammo:
                break;
            case RangedWeaponConfig.eUpgradeType.Trigger:
                break;
        }
    }

    /// <summary>
    /// Resets the badge to full size and opacity and restarts the 0.8 s timer from 0; Update then
    /// animates it while the controller is upgrading.
    /// </summary>
    public void StartUpgradeMove()
    {
		m_selectedAdditionalItem.alpha = 1.0f;
        m_selectedAdditionalItem.gameObject.transform.localScale = Vector3.one;
		m_addMoveTimer.Set(0f);
		m_addMoveTimer.InterpTo( 1, 0.8f);
    }

    void UpgradeMoveStage2()
    {
        int upgrade_item = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType);
        RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(ScrUpgradeController.UpgradeType);
        // The badge comes back only when another stage remains after the one just stored; at the
        // maximum it stays shrunk and ReplacePane hides it.
        if (upgrade_item < upgrade_set.MaxUpgradeStagePossible)
        {
            m_addMoveTimer1.Set(0f);
            m_addMoveTimer1.InterpTo(1, 0.3f, MathUtil.EInterpType.INTERP_TYPE_EASE_FROM);
            m_selectedAdditionalItem.alpha = 1.0f;
            m_selectedAdditionalItem.gameObject.transform.localScale = Vector3.one;
            // The badge starts 80 units left of its resting position and eases in to it over 0.3
            // s.
            _from = m_selectedAdditionalItem.transform.localPosition + new Vector3(-80, 0, 0);
            _to = m_selectedAdditionalItem.transform.localPosition;
        }
    }

    /// <summary>
    /// Formats the interpolated raw value and gain for the selected type the same way
    /// UpdateAttribute and SelectAttribute do, so the labels end on the same text they show after
    /// reselection.
    /// </summary>
    void AttriValueChange(float atti_value,float add_value)
    {
        switch (ScrUpgradeController.UpgradeType)
        {
            case RangedWeaponConfig.eUpgradeType.Barrel:
                // The conversion is applied each frame to the interpolated raw value, so a Barrel
                // count from 0.1 to 0.08 shows 60 / 0.09 ≈ 667 halfway.
                atti_value = 60 / atti_value;
                m_selectedValueLabel.text = (atti_value).ToString("0") + Localization.Get("转");
                m_selectedAdditionalLabel.text = "+" + (add_value).ToString("0") + Localization.Get("转");
                break;
            case RangedWeaponConfig.eUpgradeType.Muzzle:
                atti_value = 1 - atti_value;
                m_selectedValueLabel.text = (atti_value * 100).ToString("0.0") + "%";
                m_selectedAdditionalLabel.text = "+" + (add_value).ToString("0.0") + "%";
                break;
            case RangedWeaponConfig.eUpgradeType.Stock:
                m_selectedValueLabel.text = (atti_value).ToString("0.00") + "s";
                // Stock has no "+" because its gain carries its own sign.
                m_selectedAdditionalLabel.text = (add_value).ToString("0.00") + "s";
                break;
            case RangedWeaponConfig.eUpgradeType.Sight:
                m_selectedValueLabel.text = (atti_value).ToString("0.0");
                m_selectedAdditionalLabel.text = "+" + (add_value).ToString("0.0");
                break;
            case RangedWeaponConfig.eUpgradeType.Infrared:
                m_selectedValueLabel.text = (atti_value).ToString("0") + "%";
                m_selectedAdditionalLabel.text = "+" + (add_value).ToString("0") + "%";
                break;
            case RangedWeaponConfig.eUpgradeType.Workmanship:
                break;
            case RangedWeaponConfig.eUpgradeType.Magazine:
                m_selectedValueLabel.text = (atti_value).ToString("0");
                m_selectedAdditionalLabel.text = "+" + (add_value).ToString("0");
                break;
            case RangedWeaponConfig.eUpgradeType.Ammo:
                break;
            case RangedWeaponConfig.eUpgradeType.Trigger:
                break;
        }
    }
}
