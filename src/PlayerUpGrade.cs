/*
 * Runs the player upgrade page with six ability slots. Selecting a slot moves a highlight frame
 * onto it and shows that ability's next-level cost and description. Buying a level spends hard
 * currency, raises and saves the slot's level, plays a flash on the newly filled bar segment, and
 * pushes part levels onto the weapons. Tutorial steps are advanced from the select and level-up
 * handlers. Analytics records when the page opens and closes.
 */
using System;

using UnityEngine;

using Enums = AlviNia.Enums;
using Strings = AlviNia.Strings;
using eCurrency = AlviNia.Enums.eCurrency;

public class PlayerUpGrade : MonoBehaviour
{
    /// <summary>
    /// Six slots whose index is also the ability: 0 Energy, 1 Diamond, 2 Sway, 3 SightPower, 4
    /// Magazine, 5 Damage. CheckLevelUp uses this order to pick the manager type.
    /// </summary>
    public PlayerUpGradeButton[] UpGradeButton = new PlayerUpGradeButton[6];
    public UISprite selectPane;
    public UISprite levelMax;
    public UIButton levelUpButton;
    public UILabel itemText;
    public UILabel diamondText;
    public UIWidget levelupShow;
    public TweenScale infoPane;
    public TweenScale lightS;
    public TweenAlpha lightA;
    /// <summary>
    /// Index into UpGradeButton of the selected ability; it is set to 1 at start and replaced by
    /// SelectButton.
    /// </summary>
    private int selectID;
    /// <summary>
    /// Hard-currency cost of the next level of the selected ability; CheckLevelUp writes it and
    /// LevelUpButton checks and spends it.
    /// </summary>
    private int needDiamondCount;

    void Start()
    {
        selectID = 1;
        // Invoke finds the method by its name string, so renaming SelectItem breaks this call. The
        // 0.1 s delay lets the Start calls of the first frame run first, including each slot
        // loading its saved level.
        Invoke("SelectItem",0.1f);
    }

    public void OnGetDiaomand()
    {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select);
        BuyDiamondPage page = BuyDiamondPage.Creat(BuyDiamondPage.PageType.Buy2);
    }

    public void SelectButton()
    {
        // During the tutorial step that waits for an ability button, tapping one moves the
        // tutorial on.
        if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.UIUpButton)
        {
            GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachUI.NextButton();
        }
        // Finds which slot sent the click by comparing UIButton.current with each slot's button. A
        // click from any other button changes nothing.
        for (int i = 0; i < 6; i++)
        {
            if (UIButton.current == UpGradeButton[i].button)
            {
                selectID = i;
                SelectItem();
            }
        }
    }

    private void SelectItem()
    {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select);
        // Moves the highlight frame onto the chosen slot.
        selectPane.transform.position = UpGradeButton[selectID].gameObject.transform.position;
        CheckLevelUp();
    }

    private void CheckLevelUp()
    {
        infoPane.ResetToBeginning();
        infoPane.Play();
        // Level 10 is the cap, and at the cap the max badge replaces the cost and level-up area.
        if (UpGradeButton[selectID].level >= 10)
        {
            levelMax.gameObject.SetActive(true);
            levelupShow.gameObject.SetActive(false);
        }
        else
        {
            levelMax.gameObject.SetActive(false);
            levelupShow.gameObject.SetActive(true);
            if (selectID == 0)
            {
                // Costs are looked up for the next level; for example, Energy at level 3 shows the
                // price of level 4.
                needDiamondCount = PlayerUpGradeManager.GetDiamond(PlayerUpGradeManager.Type.Energy, UpGradeButton[selectID].level + 1);
            }
            else if (selectID == 1)
            {
                needDiamondCount = PlayerUpGradeManager.GetDiamond(PlayerUpGradeManager.Type.Diamond, UpGradeButton[selectID].level + 1);
            }
            else if (selectID == 2)
            {
                needDiamondCount = PlayerUpGradeManager.GetDiamond(PlayerUpGradeManager.Type.Sway, UpGradeButton[selectID].level + 1);
            }
            else if (selectID == 3)
            {
                needDiamondCount = PlayerUpGradeManager.GetDiamond(PlayerUpGradeManager.Type.SightPower, UpGradeButton[selectID].level + 1);
            }
            else if (selectID == 4)
            {
                needDiamondCount = PlayerUpGradeManager.GetDiamond(PlayerUpGradeManager.Type.Magazine, UpGradeButton[selectID].level + 1);
            }
            else if (selectID == 5)
            {
                needDiamondCount = PlayerUpGradeManager.GetDiamond(PlayerUpGradeManager.Type.Damage, UpGradeButton[selectID].level + 1);
            }
            // needDiamondCount keeps its last value when the bar is full; LevelUpButton does not
            // use it at level 10.
            diamondText.text = string.Empty + needDiamondCount;
        }
        // The description is shown even at the cap: level 10 asks for level 11, which GetDescribe
        // clamps back to 10.
        if (selectID == 0)
        {
            itemText.text = PlayerUpGradeManager.GetDescribe(PlayerUpGradeManager.Type.Energy, UpGradeButton[selectID].level + 1);
        }
        else if (selectID == 1)
        {
            itemText.text = PlayerUpGradeManager.GetDescribe(PlayerUpGradeManager.Type.Diamond, UpGradeButton[selectID].level + 1);

        }
        else if (selectID == 2)
        {
            itemText.text = PlayerUpGradeManager.GetDescribe(PlayerUpGradeManager.Type.Sway, UpGradeButton[selectID].level + 1);

        }
        else if (selectID == 3)
        {
            itemText.text = PlayerUpGradeManager.GetDescribe(PlayerUpGradeManager.Type.SightPower, UpGradeButton[selectID].level + 1);

        }
        else if (selectID == 4)
        {
            itemText.text = PlayerUpGradeManager.GetDescribe(PlayerUpGradeManager.Type.Magazine, UpGradeButton[selectID].level + 1);
        }
        else if (selectID == 5)
        {
            itemText.text = PlayerUpGradeManager.GetDescribe(PlayerUpGradeManager.Type.Damage, UpGradeButton[selectID].level + 1);
        }
    }

    /// <summary>
    /// Paying happens before AddLevel; an ability already at level 10 is neither paid for nor raised.
    /// </summary>
    public void LevelUpButton()
    {
        // At the tutorial's final upgrade step, pressing level-up advances the tutorial whether or
        // not the purchase succeeds.
        if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.UIUpGradeEnd)
        {
            GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachUI.NextButton();
        }
        if (UpGradeButton[selectID].level >= 10)
        {
            return;
        }
        // Compares the player's hard currency with the cost set by CheckLevelUp. For example, with
        // 50 owned and a cost of 60, the buy page opens instead.
        if (PlayerData.Instance.GetCurrency(eCurrency.Hard) >= needDiamondCount)
        {
            SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.UI_Gold);
            PlayerData.Instance.AddCurrency(eCurrency.Hard, -needDiamondCount, PlayerData.eCurrencyFrom.Import, null);
            // Runs before AddLevel so that bar[level] is the segment about to light. At level 3
            // the flash lands on bar[3], the fourth segment, which AddLevel then enables.
            LevelUpLight(UpGradeButton[selectID].bar[UpGradeButton[selectID].level].transform);
            UpGradeButton[selectID].AddLevel();
            // Sends the slot index and the new level, for example "2:4" when Sway reaches level 4.
            Umeng.Analytics.Event("PlayerUpGrade", string.Empty + selectID + ":" + UpGradeButton[selectID].level);
            // Refreshes the cost and description for the new level.
            CheckLevelUp();
            // Pushes the new part levels onto every weapon in the inventory.
            PlayerUpGradeManager.UpDataWeaponPart();
        }
        else
        {
            BuyDiamondPage page = BuyDiamondPage.Creat(BuyDiamondPage.PageType.Buy29);
        }
    }

    /// <summary>
    /// Moves the scale tween's object to the given bar segment and restarts both flash tweens from
    /// their beginning.
    /// </summary>
    public void LevelUpLight(Transform tran)
    {
        lightS.gameObject.transform.position = tran.position;
        lightS.ResetToBeginning();
        lightS.Play();
        lightA.ResetToBeginning();
        lightA.Play();
    }

    private void OnEnable()
    {
        // Paired with OnDisable so the analytics page time covers the whole time the page is
        // shown.
        Umeng.Analytics.PageBegin("玩家升级页面");
    }

    private void OnDisable()
    {
        Umeng.Analytics.PageEnd("玩家升级页面");
    }
}
