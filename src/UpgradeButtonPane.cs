/*
 * Runs the buy buttons for the selected weapon upgrade type. Every frame it shows either the soft
 * and hard currency costs of the next stage or the max marker. A purchase checks the balance,
 * stores the next stage in the inventory, charges the cost and starts the controller's upgrade. It
 * also shows damage with the next stage's gain. While the controller reports an upgrade, Update
 * plays a four-leg vertical bounce begun by StartupgradeMove, with NextMove chaining each leg when
 * its timer ends.
 */
using UnityEngine;
using Weapon;

public class UpgradeButtonPane : MonoBehaviour
{
    public WeaponUpgradeController ScrUpgradeController;
    public GameObject ObjMax, ObjBtSC, ObjBtHC;
    public UILabel LabelTime, LabelSCNum, LabelHCNum;
    private bool m_bHCButtonGetNow = false;
    private Vector3 _from, _to;
    /// <summary>
    /// Which leg of the bounce is playing; stage 3 is the last leg, after which no timer is
    /// restarted.
    /// </summary>
    private int m_stage = 0;
    private MathUtil.InterpFloat m_moveTimer = new MathUtil.InterpFloat();
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        // The buttons refresh every frame, so costs and the max marker follow inventory changes at
        // once.
        UpdateButtons();
        if (ScrUpgradeController.IsUpgrading)
        {
            if (!m_moveTimer.IsDone())
            {
                m_moveTimer.Update(Time.deltaTime);
                this.transform.localPosition = Vector3.Lerp(_from, _to, m_moveTimer.Get());
                // Each finished leg snaps to its end point and starts the next leg through
                // NextMove.
                if (m_moveTimer.IsDone())
                {
                    NextMove();
                }
            }
        }
    }

    public void InitButtonPane()
    {
        UILabel damage_label = this.gameObject.FindChildByName("Damage").GetComponent<UILabel>();
        float weapon_damage = GetWeaponData.GetWeaponCurrentConfig(ScrUpgradeController.WeaponName).Damage;
        float weapon_max_damage = GetWeaponData.GetWeaponMaxConfig(ScrUpgradeController.WeaponName).Damage;
        float add_damage = 0;
        RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(ScrUpgradeController.UpgradeType);
        int current_upgrade = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType);
        if (upgrade_set != null)
        {
            RangedWeaponConfig current_config = upgrade_set.GetUpgrade(current_upgrade);
            RangedWeaponConfig new_config = upgrade_set.GetUpgrade(current_upgrade + 1);
            if (new_config != null)
            {
                // The gain is the next stage's Damage minus the current stage's, with a missing
                // current-stage config counting as 0.
                add_damage = new_config.Damage - (current_config == null ? 0 : current_config.Damage);
            }
        }
        // A zero gain shows the plain value; otherwise the NGUI colour tag [2bf421] tints the
        // gain, so 40 with a gain of 5 reads 40+[2bf421]5.
        damage_label.text = weapon_damage.ToString() + (add_damage == 0 ? string.Empty : "+[2bf421]" + add_damage.ToString());
    }

    /// <summary>
    /// Charges the next stage's soft cost; UpgradePart does the checks.
    /// </summary>
    public void UpgradeWithSC()
    {
        RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(ScrUpgradeController.UpgradeType);
        int current_upgrade = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType);
        RangedWeaponConfig new_config = upgrade_set.GetUpgrade(current_upgrade + 1);
        int currency_owned = PlayerData.Instance.SoftCurrency;
        int currency_cost = new_config.SoftCurrencyCost;
        UpgradePart(currency_owned, currency_cost, 0);
    }

    public void UpgradeWithHC()
    {
        RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(ScrUpgradeController.UpgradeType);
        int current_upgrade = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType);
        RangedWeaponConfig new_config = upgrade_set.GetUpgrade(current_upgrade + 1);
        int currency_owned = PlayerData.Instance.HardCurrency;
        int currency_cost = new_config.HardCurrencyCost;
        UpgradePart(currency_owned, currency_cost, 1);
    }

    void UpgradePart(int currency_owned, int currency_cost, int currency_type)//0 for soft,1 for hard
    {
        RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(ScrUpgradeController.UpgradeType);
        int current_upgrade = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType);
        // Does nothing at the maximum stage.
        if (current_upgrade < upgrade_set.MaxUpgradeStagePossible)
        {
            if (currency_cost <= currency_owned)
            {
                // The stage is stored before the cost is subtracted, which is done by adding the
                // negative amount.
                UpdatePart();
                if (currency_type == 0)
                {
                    PlayerData.Instance.AddCurrency(Enums.eCurrency.Soft, -currency_cost, PlayerData.eCurrencyFrom.Bank);
                }
                else
                {
                    PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard, -currency_cost, PlayerData.eCurrencyFrom.Bank);
                }
                SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.fx_upgrate_weapon_part, false);
            }
            else
            {
                if (currency_type == 0)
                {
                    // Soft currency opens a purchase page for the exact shortfall, so a cost of
                    // 500 with 320 owned asks for 180.
                    BuyPage.initPage(BuyPage.PageType.Coin, currency_cost - currency_owned);
                }
                else
                {
                    BuyDiamondPage.Creat(BuyDiamondPage.PageType.Buy29);
                }
                Debug.Log("you need more money to upgrade!");
            }
        }
    }

    void UpdatePart()//part that will be  executed when actually upgraded
    {
        RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(ScrUpgradeController.UpgradeType);
        int current_upgrade = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType);
        int last_item_ownership = PlayerData.Instance.WeaponInventory.GetMaxUpgradeStageOwnedForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType);
        // The paid stage, current + 1, is equipped; the owned maximum never drops below it.
        PlayerData.Instance.WeaponInventory.SetMaxUpgradeStageOwnedForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType, Mathf.Max(last_item_ownership, current_upgrade + 1));
        PlayerData.Instance.WeaponInventory.SetUpgradeForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType, (current_upgrade + 1));
        // Runs after the stage is stored, so the damage label shows the gain of the stage after
        // the new one.
        InitButtonPane();
        ScrUpgradeController.StartUpgrade();
    }

    void UpdateButtons()
    {
        RangedWeaponUpgradeSet upgrade_set = ScrUpgradeController.WeaponTable.GetUpgradeSet(ScrUpgradeController.UpgradeType);
        int current_upgrade = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(ScrUpgradeController.WeaponName, ScrUpgradeController.UpgradeType);
        // This next-stage config is read only in the branch below the maximum.
        RangedWeaponConfig new_config = upgrade_set.GetUpgrade(current_upgrade + 1);
        if (current_upgrade < upgrade_set.MaxUpgradeStagePossible)
        {
            ObjMax.SetActive(false);
            m_bHCButtonGetNow = false;
            ObjBtSC.SetActive(true);
            ObjBtHC.SetActive(true);
            LabelTime.gameObject.SetActive(false);
            LabelSCNum.text = new_config.SoftCurrencyCost.ToString();
            LabelHCNum.text = new_config.HardCurrencyCost.ToString();
        }
        else
        {
            // At the maximum both buy buttons are hidden and the max marker is shown.
            ObjMax.SetActive(true);
            ObjBtSC.SetActive(false);
            ObjBtHC.SetActive(false);
            LabelTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The bounce goes up 20 in 0.07 s, down 500 in 0.4 s, up 500 in 0.4 s and down 20 in 0.07 s,
    /// ending where it started since 20 − 500 + 500 − 20 = 0.
    /// </summary>
    public void StartupgradeMove()
    {
        _from = this.transform.localPosition;
        _to = _from + new Vector3(0, 20, 0);
        m_moveTimer.Set(0f);
        m_moveTimer.InterpTo(1, 0.07f);
        m_stage = 0;
    }

    void NextMove()
    {
        // Snapping to _to removes any drift left by the last frame's interpolation before the next
        // leg is measured from it.
        this.transform.localPosition = _from = _to;
        if (m_stage == 0)
        {
            _to = this.transform.localPosition + new Vector3(0, -500, 0);
            m_moveTimer.Set(0f);
            m_moveTimer.InterpTo(1, 0.4f);
            m_stage = 1;
        }
        else if (m_stage == 1)
        {
            _to = this.transform.localPosition + new Vector3(0, 500, 0);
            m_moveTimer.Set(0f);
            m_moveTimer.InterpTo(1, 0.4f);
            m_stage = 2;
        }
        else if (m_stage == 2)
        {
            _to = this.transform.localPosition + new Vector3(0, -20, 0);
            m_moveTimer.Set(0f);
            m_moveTimer.InterpTo(1, 0.07f);
            m_stage = 3;
        }
    }
}
