/*
 * Runs two tutorials through the shared TeachManager state: a first-play walkthrough of the main
 * menu, mission selection and in-game tool buttons, and a weapon-upgrade walkthrough. Start picks
 * the entry state, NextButton advances one step per tap, and NextStepDelay runs NextStep after a
 * wait. Pointer objects are moved over the control to press. The game is paused while the tool
 * buttons are explained and unpaused at the end, where tutorial flags are cleared and rewards
 * granted.
 */
using UnityEngine;
using System.Collections;

public class TeachUI: MonoBehaviour 
{
    public TeachMenu teachMenu;

    public GameObject SelectMission;
    public GameObject SelectLevel;
    public GameObject SelectEnter;
    public GameObject SelectTool;
    public GameObject NextWord;
    public GameObject SelectUpGrade;

    public GameObject SelectUpGradeItem;
    public GameObject SelectUpGradeButton;
    public GameObject tarObj;

    /// <summary>
    /// Chooses which walkthrough Start begins.
    /// </summary>
    public bool isTeachUpGrade = false;
    /// <summary>
    /// When true, Start returns at once, so a state set before the object is enabled is kept.
    /// </summary>
    public bool isNoStart = false;

    void Start ()
    {
        if (isNoStart)
        {
            return;
        }


        // The main walkthrough opens with the talk pane at UITalk; the upgrade one goes to
        // UIUpGrideBegin, and NextStep shows the talk pane 0.1 s later.
        if (isTeachUpGrade == false)
        {
            teachMenu.soundManager.playSound("TeachUI1");

            Main.Instance.TeachManager.State = TeachManager.TeachState.UITalk;
            teachMenu.teachTalkPane.gameObject.SetActive(true);
        }
        else
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIUpGrideBegin;

            NextStepDelay(0.1f);
        }
	}

    void Update()
    {
    }

    public void NextButton()
    {
        // Each tap runs at most one branch for the current state; other states are ignored.
        if (Main.Instance.TeachManager.State == TeachManager.TeachState.UITalk)
        {
            // Returns to the main menu with the mission panel hidden and places the pointer 0.2
            // units above the mission button.
            UIPageData.SetLastPage(UIPageData.Page.Main);
            teachMenu.topMenu.MainMenu.gameObject.SetActive(true);
            teachMenu.topMenu.MainMenu.missionPanel.gameObject.SetActive(false);

            teachMenu.soundManager.playSound("TeachUI2");
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIMain;
            teachMenu.teachTalkPane.gameObject.SetActive(false);
            SelectMission.SetActive(true);
            SelectMission.transform.position = teachMenu.topMenu.MainMenu.btnMission.transform.position + new Vector3(0f, 0.2f, 0f);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIMain)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIPlayer;
            SelectMission.SetActive(false);

            SelectEnter.SetActive(true);
            GameObject weaponPage = teachMenu.topMenu.weaponPage.gameObject;
            // The pointer goes 0.1 units above the start button on the weapon page.
            SelectEnter.transform.position = weaponPage.FindChildByName("Btn_StartMission").transform.position + new Vector3(0f, 0.1f, 0f);
        }
        else if(Main.Instance.TeachManager.State == TeachManager.TeachState.UIPlayer)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UILevel;
            SelectEnter.SetActive(false);

            // NextStep at UILevel runs 0.1 s later and places the level pointer.
            NextStepDelay(0.1f);
            teachMenu.soundManager.playSound("TeachUI3");
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UILevel)
        {
            SoundManager.PlaySFX(DHSound.Instance.button_click_selectlevel);

            Main.Instance.TeachManager.State = TeachManager.TeachState.UIEnter;
            SelectLevel.SetActive(false);

            
            SelectEnter.SetActive(true);
            GameObject missionPanel = teachMenu.topMenu.MainMenu.missionPanel.gameObject;
            // The same SelectEnter pointer is reused, now on the mission panel's start button.
            SelectEnter.transform.position = missionPanel.FindChildByName("Btn_StartMission").transform.position + new Vector3(0f, 0.1f, 0f);
            teachMenu.soundManager.playSound("TeachUI4");
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIEnter)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIGame;
            // Only the pointer's label changes here; after 0.5 s, NextStep at UIGame plays the
            // next clip.
            SelectEnter.FindChildByName("Label").GetComponent<UILabel>().text = Localization.Get("点击这里出征");
            NextStepDelay(0.5f);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIGame)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIToolBullet;
            SelectEnter.SetActive(false);
            // After 1 s, NextStep pauses the game and shows the tool pointer on the bullet button.
            NextStepDelay(1.0f);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIToolBullet)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIToolSlow;
            SelectTool.FindChildByName("Label").GetComponent<UILabel>().text = Localization.Get("计时慢放");
            // One pointer serves all the tool steps, moving from the bullet button to the speed
            // button to the telephoto button and changing its label each time.
            SelectTool.transform.position = teachMenu.HUDMenu.ButtonSpeed.transform.position;
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIToolSlow)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIToolTel;
            SelectTool.FindChildByName("Label").GetComponent<UILabel>().text = Localization.Get("快速找到敌人");
            SelectTool.transform.position = teachMenu.HUDMenu.ButtonTelephoto.transform.position;
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIToolTel)
        {
            // Undoes the pause and the hidden pause button from the UIToolBullet step, then clears
            // the UI tutorial flag and grants 1 Active medal.
            PauseManager.Instance.Unpause();
            teachMenu.HUDMenu.PauseButton.gameObject.SetActive(true);

            Main.Instance.PlayerData.SetTeachUI(false);
            Main.Instance.TeachManager.State = TeachManager.TeachState.End;
            Main.Instance.PlayerData.AddMadelCurrency(MadelDataManager.MadelType.Active, 1);

            SelectTool.SetActive(false);
            NextWord.SetActive(false);
            
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIUpButton)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIUpGradeEnd;
            SelectUpGradeItem.SetActive(false);
            SelectUpGradeButton.SetActive(true);

            // Grants 500 hard currency, marked as coming from NewPlayer, when the upgrade item is
            // tapped, before the upgrade button pointer appears.
            PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard, 500, PlayerData.eCurrencyFrom.NewPlayer);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIUpGradeGirl)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIUpGrade;
            teachMenu.teachTalkPane.gameObject.SetActive(false);

            // isNoStart is set before the object is activated, so its Start, which runs on first
            // activation, returns early instead of resetting the state.
            teachMenu.teachUI.isNoStart = true;
            teachMenu.teachUI.gameObject.SetActive(true);
            teachMenu.teachUI.SelectUpGrade.SetActive(true);

            // The pointer moves only when tarObj is assigned; otherwise it stays where it was.
            if (tarObj != null)
            {
                teachMenu.teachUI.SelectUpGrade.transform.position = tarObj.transform.position;
            }
        }
        else if(Main.Instance.TeachManager.State == TeachManager.TeachState.UIUpGrade)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.End;
            teachMenu.gameObject.SetActive(false);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIToWeapon)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.End;
            teachMenu.gameObject.SetActive(false);
        }
        else if(Main.Instance.TeachManager.State == TeachManager.TeachState.UIUpGradeEnd)
        {
            // Clears the upgrade tutorial flag and points at the back button for the final tap.
            PlayerData.Instance.SetTeachUpGrade(false);
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIUpGradeEndBack;
            SelectUpGradeButton.SetActive(false);
            SelectUpGrade.SetActive(true);

            SelectUpGrade.transform.position = teachMenu.topMenu.BackButton.transform.position;
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIUpGradeEndBack)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.End;

            SelectUpGrade.SetActive(false);
            teachMenu.gameObject.SetActive(false);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIUpGrideBegin)
        {
            teachMenu.teachTalkPane.gameObject.SetActive(false);
            SelectUpGrade.SetActive(false);

            Main.Instance.TeachManager.State = TeachManager.TeachState.UISelectItem;
            // Called directly without a delay: NextStep at UISelectItem sets UIUpButton and shows
            // the item pointer.
            NextStep();
        }
    }

     
    /// <summary>
    /// Schedules NextStep, which reads the state when the wait ends, not when it was scheduled.
    /// </summary>
    public void NextStepDelay(float delaytime)
    {
        StartCoroutine(NextStepWait(delaytime));
    }

    private IEnumerator NextStepWait(float delaytime)
    {
        yield return new WaitForSeconds(delaytime);

        NextStep();
    }

    public void NextStep()
    {
        if (Main.Instance.TeachManager.State == TeachManager.TeachState.UILevel)
        {
            SelectLevel.SetActive(true);
            GameObject MissionPanel = teachMenu.topMenu.MainMenu.missionPanel.gameObject;
            // Finds the level sub-view by its cloned object name, so it must exist under the
            // mission panel when this runs.
            GameObject LevelPanel = MissionPanel.FindChildByName("Container_SubView(Clone)");
            SelectLevel.transform.position = LevelPanel.FindChildByName("Container_Indicator").transform.position;
            // Turns off scrolling of the mission list so the indicator stays under the pointer,
            // which is placed only once.
            LevelPanel.FindChildByName("Scroll View_Mission").GetComponent<UIScrollView>().enabled = false;            
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIGame)
        {
            teachMenu.soundManager.playSound("TeachUI5");
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIToolBullet)
        {
            teachMenu.HUDMenu.PauseButton.gameObject.SetActive(false);

            // Hides the pause button and pauses the game; both are undone at UIToolTel.
            PauseManager.Instance.Pause();
            SelectTool.SetActive(true);
            NextWord.SetActive(true);
            SelectTool.FindChildByName("Label").GetComponent<UILabel>().text = Localization.Get("一击毙命");
            SelectTool.transform.position = teachMenu.HUDMenu.ButtonBullet.transform.position;   
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIUpGrideBegin)
        {
            teachMenu.teachTalkPane.gameObject.SetActive(true);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UISelectItem)
        {
            Main.Instance.TeachManager.State = TeachManager.TeachState.UIUpButton;
            SelectUpGradeItem.SetActive(true);
        }
    }
}
