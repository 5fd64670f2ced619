/*
 * Runs the weapon-shop and sniper tutorial as a state machine kept in
 * Main.Instance.TeachManager.State. NextButton advances on player taps, NextStepDelay runs
 * NextStep after a wait, and Update watches the aiming states every frame. Each step moves pointer
 * objects over the control to press, plays a voice clip through teachMenu.soundManager and changes
 * the localized title text. NextStep and Update read the shared state when they run, so the branch
 * taken depends on the state at that moment, not when a step was scheduled. The target and enemyid
 * fields carry the current enemy and the kill count between frames.
 */
using UnityEngine;
using System.Collections;

public class TeachSniper: MonoBehaviour 
{
    public TeachMenu teachMenu;
    public GameObject selectChangeWeapon;
    public UISprite titlePane;
    public UILabel titleText;
    public GameObject bracket;
    public UISprite selectHand;
    public GameObject line1;
    public UISprite selectAim;

    public GameObject selectWeaponShop;
    public GameObject selectWeaponType;
    public GameObject selectWeapon;
    public GameObject selectBuy;
    public GameObject selectOK;
    public GameObject selectUse;

    /// <summary>
    /// Enemy the bracket tracks. It is first set in NextStep to the first listed unit and replaced
    /// after each kill; while it is null, Update leaves the bracket alone.
    /// </summary>
    private UnitSpace.Unit target;
    /// <summary>
    /// Kill count in the aiming drill, also used as the index of the next spawn node to switch on;
    /// NextStepDelay resets it to 0 at TeachSniperBegin.
    /// </summary>
    int enemyid;

	void Start ()
    {
        // The talk pane is shown as soon as this component starts, before any state handling.
        teachMenu.teachTalkPane.gameObject.SetActive(true);
	}

    void Update()
    {
        if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponType)
        {
          
        }
        else if(Main.Instance.TeachManager.State == TeachManager.TeachState.SniperAim || Main.Instance.TeachManager.State == TeachManager.TeachState.SniperAimShoot
            || Main.Instance.TeachManager.State == TeachManager.TeachState.SniperCloseAim || Main.Instance.TeachManager.State == TeachManager.TeachState.SniperCloseAimTouch)
        {
            if (target != null)
            {
                // Converts a point 1.2 units above the enemy to UI space and moves the bracket
                // there, so it follows the enemy every frame.
                bracket.transform.position = EnemyHealthBar.WorldToUI(target.gameObject.transform.position + new Vector3(0f, 1.2f, 0f));
            }

            if (target != null)
            {
                // Local position is read after the move above, so the aim test below uses this
                // frame's placement.
                Vector3 bracketPos = bracket.transform.localPosition;

                //准备瞄准
                if (Main.Instance.TeachManager.State == TeachManager.TeachState.SniperAim)
                {
                    // The bracket counts as centred when local x is strictly within ±15 and y
                    // within ±60. For example, (10, -50) shows the hand over the shoot button;
                    // (20, 0) hides it and asks the player to aim.
                    if (bracketPos.x < 15f && bracketPos.x > -15f && bracketPos.y < 60f && bracketPos.y > -60f)
                    {
                        selectHand.gameObject.SetActive(true);
                        selectHand.transform.position = teachMenu.HUDMenu.shootButton.transform.position;
                        titleText.text = Localization.Get("开火");
                    }
                    else
                    {
                        selectHand.gameObject.SetActive(false);
                        titleText.text = Localization.Get("瞄准敌人");
                    }

                    // Turning on the sight ends this step whatever the aim test said, moving to
                    // SniperAimShoot and hiding the hand and the guide line.
                    if (Main.Instance.Player.control.EnableSight)
                    {
                        Main.Instance.TeachManager.State = TeachManager.TeachState.SniperAimShoot;
                        line1.SetActive(false);

                        selectHand.gameObject.SetActive(false);
                        titleText.text = Localization.Get("瞄准敌人，开火");
                    }
                }
                else if (Main.Instance.TeachManager.State == TeachManager.TeachState.SniperAimShoot)
                {
                    // Runs on a frame where the tracked enemy is dead; the target is replaced
                    // below, so the kill is counted once as long as a living unit takes its place.
                    if (target.isDead)
                    {
                        enemyid++;

                        // Switches on the spawn node matching the new kill count and updates the
                        // enemy manager straight away. On the first kill enemyid goes from 0 to 1
                        // and node 1 becomes active.
                        NavigationPath.Instance.spawnNodes[enemyid].isActive = true;
                        Main.Instance.MissionManager.EnemyManager.Update();

                        // Scans every unit and keeps the last living one in list order, since
                        // later matches overwrite earlier ones; if none is alive, the target is
                        // left unchanged.
                        for (int i = 0; i < ListedMonoBehaviour<UnitSpace.Unit>.All.Count; i++)
                        {
                            if (!ListedMonoBehaviour<UnitSpace.Unit>.All[i].isDead)
                            {
                                target = ListedMonoBehaviour<UnitSpace.Unit>.All[i];
                            }
                        }

                        // On the third kill since the reset, enemyid reaches 3 after node 3 has
                        // been activated above. The drill then moves to SniperCloseAim, and touch
                        // control stays off during the 3-second wait until NextStep turns it back
                        // on.
                        if (enemyid == 3)
                        {
                            Main.Instance.TeachManager.State = TeachManager.TeachState.SniperCloseAim;
                            line1.SetActive(true);
                            titleText.text = Localization.Get("瞄准敌人，开火");
                            teachMenu.HUDMenu.gameObject.GetComponent<HUDViewTouchControl>().enabled = false;

                            NextStepDelay(3.0f);
                            // Returning skips the scope check below for this frame.
                            return;
                        }
                    }

                    // While the scope reticle is visible, the guide line is hidden and the title
                    // asks the player to fire; otherwise the line comes back and the title asks
                    // them to aim.
                    if (Main.Instance.Player.scopeReticle.IsVisible)
                    {
                        line1.SetActive(false);
                        titleText.text = Localization.Get("瞄准敌人，开火");

                       
                    }
                    else
                    {
                        line1.SetActive(true);
                        titleText.text = Localization.Get("瞄准敌人");
                    }  
                }
                else if (Main.Instance.TeachManager.State == TeachManager.TeachState.SniperCloseAimTouch)
                {
                    // In this state the guide line stays on either way; only the title follows the
                    // scope reticle.
                    if (Main.Instance.Player.scopeReticle.IsVisible)
                    {
                        line1.SetActive(true);
                        titleText.text = Localization.Get("瞄准敌人，开火");
                    }
                    else
                    {
                        line1.SetActive(true);
                        titleText.text = Localization.Get("瞄准敌人");
                    }
                }
            }    
        }
    }

    //按下教学对话的下一句键
    public void NextButton()
    {
        // Each tap runs at most one branch, chosen by the current state; states without a branch
        // do nothing.
        if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponShopBegin)
        {
            teachMenu.topMenu.MainMenu.gameObject.SetActive(false);
            teachMenu.topMenu.weaponPage.gameObject.SetActive(true);

            teachMenu.teachTalkPane.gameObject.SetActive(false);
            Main.Instance.TeachManager.State = TeachManager.TeachState.WeaponType;

            // Removes this item from the weapon inventory as the shop step starts; the delayed
            // NextStep at WeaponType then points at the weapon-type choice.
            PlayerData.Instance.WeaponInventory.RemoveItem("grantham500");
            NextStepDelay(0.1f);

            selectWeaponShop.gameObject.SetActive(false);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponType)
        {
            // Sets WeaponBuy so the delayed NextStep shows the buy pointer; that NextStep also
            // moves the state on to TeachSniperBegin.
            Main.Instance.TeachManager.State = TeachManager.TeachState.WeaponBuy;
            NextStepDelay(0.1f);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponBuy)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.WeaponOK;
            selectBuy.SetActive(false);

            // Clears the weapon tutorial flag; 3.5 seconds later, NextStep at WeaponOK points at
            // the continue button.
            Main.Instance.PlayerData.SetTeachWeapon(false);
            NextStepDelay(3.5f);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponOK)
        {
            teachMenu.soundManager.playSound("TeachWeaponUse");
            Main.Instance.TeachManager.State = TeachManager.TeachState.WeaponUse;
            selectOK.SetActive(false);

            selectUse.SetActive(true);
            // The use pointer is placed on the equip-as-backup control of the weapon selection
            // screen.
            selectUse.transform.position = teachMenu.topMenu.MainMenu.ScrShopUIController.ScrSelectWeaponUI.ScrSelectWeaponOperation.EquitAsBackup.gameObject.transform.position;
        }

        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponUse)
        {
            // Leaving the shop: the state becomes TeachSniperBegin, the top menu goes back, and
            // the sniper tutorial flag is set.
            Main.Instance.TeachManager.State = TeachManager.TeachState.TeachSniperBegin;
            selectUse.SetActive(false);
            teachMenu.topMenu.ToBack();

            Main.Instance.PlayerData.SetTeachSniper(true);
        }

        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.TeachSniperBegin)
        {
            // Hides the buy pointer, sets the sniper flag, clears the weapon flag and opens the
            // talk pane with the sniper intro clip; the state is not changed here.
            selectBuy.SetActive(false);
            Main.Instance.PlayerData.SetTeachSniper(true);
            Main.Instance.PlayerData.SetTeachWeapon(false);

            teachMenu.soundManager.playSound("TeachSniperBegin");
            teachMenu.teachTalkPane.gameObject.SetActive(true);

            UIPageData.SetLastPage(UIPageData.Page.WeaponGirlPage);
        }

        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.SniperCloseAimTouch)
        {
            // Ends the drill: at TeachTwoOver the talk pane shows its closing line, and the
            // bracket and title are hidden.
            Main.Instance.TeachManager.State = TeachManager.TeachState.TeachTwoOver;
            titlePane.gameObject.SetActive(false);
            bracket.SetActive(false);
            Main.Instance.PlayerData.SetTeachSniper(false);
        }
    }

    /// <summary>
    /// Schedules NextStep after delaytime seconds; at TeachSniperBegin it first prepares the
    /// in-game HUD for the drill.
    /// </summary>
    public void NextStepDelay(float delaytime)
    {
        if (Main.Instance.TeachManager.State == TeachManager.TeachState.TeachSniperBegin)
        {
            // Sets the secondary weapon's sway to 0, hides the HUD action handler and shows the
            // info buttons.
            Main.Instance.Player.secondaryWeapon.ConfigData.Sway = 0f;
            HUDActionHandler.Show(false);

            teachMenu.HUDMenu.InfoButtonContainer.gameObject.SetActive(true);
         

            // Resets the kill count that Update uses to pick spawn nodes and to end the drill at
            // 3.
            enemyid = 0;
        }

        // The coroutine runs on this component, so deactivating its GameObject stops a pending
        // step.
        StartCoroutine(NextStepWait(delaytime));
    }
    
    private IEnumerator NextStepWait(float delaytime)
    {
        // The state is checked only after the wait, so a change made in the meantime decides which
        // branch runs.
        yield return new WaitForSeconds(delaytime);

        NextStep();
    }

    public void NextStep()
    {
        if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponType)
        {
            teachMenu.soundManager.playSound("TeachWeaponSelectType");
            selectWeaponType.gameObject.SetActive(true);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponBuy)
        {
            // Besides pointing at the buy button, this step moves the state on to
            // TeachSniperBegin.
            Main.Instance.TeachManager.State = TeachManager.TeachState.TeachSniperBegin;
            teachMenu.soundManager.playSound("TeachWeaponBuy");
            selectWeaponType.SetActive(false);
            selectWeapon.SetActive(false);
            selectBuy.SetActive(true);
            // Finds the buy button by object names at run time, so the BuyWeapon object must exist
            // in the scene when this runs.
            selectBuy.transform.position = GameObject.Find("BuyWeapon").FindChildByName("BuyButton").transform.position;
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.TeachSniperBegin)
        {
            teachMenu.soundManager.playSound("TeachChangeWeapon");
            // Switch-weapon step: enables the swap, shoot and touch controls and points at the
            // swap button. The move to SniperAim happens on a later NextStep call at ChangeWeapon.
            Main.Instance.TeachManager.State = TeachManager.TeachState.ChangeWeapon;
            selectChangeWeapon.gameObject.SetActive(true);
            teachMenu.HUDMenu.swapButton.gameObject.SetActive(true);
            teachMenu.HUDMenu.swapButton.enabled = true;
            teachMenu.HUDMenu.gameObject.GetComponent<HUDViewTouchControl>().enabled = true;
            teachMenu.HUDMenu.shootButton.gameObject.SetActive(true);

            selectChangeWeapon.gameObject.transform.position = teachMenu.HUDMenu.swapButton.transform.position;
            UIPageData.SetLastPage(UIPageData.Page.WeaponGirlPage);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponOK)
        {
            teachMenu.soundManager.playSound("TeachWeaponGetSniper");
            selectOK.SetActive(true);
            selectOK.transform.position = teachMenu.topMenu.MainMenu.ScrShopUIController.ScrGetWeaponUI.ObjContinueButton.transform.position;
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.ChangeWeapon)
        {
            // Starts aiming: the swap button is disabled, and the bracket and title pane are
            // shown.
            Main.Instance.TeachManager.State = TeachManager.TeachState.SniperAim;
            teachMenu.soundManager.playSound("TeachSniperAim");

            teachMenu.HUDMenu.swapButton.enabled = false;
            selectChangeWeapon.gameObject.SetActive(false);

            titlePane.gameObject.SetActive(true);

            bracket.gameObject.SetActive(true);

            // Tracks the first unit in the list; from here on, Update picks each new target.
            target = ListedMonoBehaviour<UnitSpace.Unit>.All[0];
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.SniperCloseAim)
        {
            // Runs after the 3-second wait set in Update: touch control is turned back on and a
            // pointer marks the sight button.
            Main.Instance.TeachManager.State = TeachManager.TeachState.SniperCloseAimTouch;
            teachMenu.soundManager.playSound("TeachOneCloseSight");
            teachMenu.HUDMenu.gameObject.GetComponent<HUDViewTouchControl>().enabled = true;
            selectAim.gameObject.SetActive(true);
            teachMenu.HUDMenu.sightButton.gameObject.SetActive(true);

            selectAim.gameObject.transform.position = teachMenu.HUDMenu.sightButton.transform.position;
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.SniperCloseAimTouch)
        {
            // If NextStep runs again at SniperCloseAimTouch, the aim clip replays and the sight
            // pointer is hidden.
            teachMenu.soundManager.playSound("TeachSniperAim");
            selectAim.gameObject.SetActive(false);
        }
    }
}
