/*
 * Rewrites the talk label every frame from the shared tutorial state, using one localization key
 * per state. States without a branch leave the last text in place.
 */
using UnityEngine;

public class TeachTalkPane : MonoBehaviour
{
    public TeachMenu teachMenu;
    public UILabel talkLabel;
    public UIButton ReplayButton;
	void Start () 
    {
            
	}

	void Update () 
    {
        // The replay button is hidden only in the opening SightTalk state; nothing in this class
        // shows it again.
        if (Main.Instance.TeachManager.State == TeachManager.TeachState.SightTalk)
        {
            talkLabel.text = Localization.Get("首先我们学习瞄准和射击");
            ReplayButton.gameObject.SetActive(false);
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.TeachOneOver)
        {
            // Because these assignments repeat every frame, any other text written to talkLabel is
            // overwritten for as long as one of these states holds.
            talkLabel.text = Localization.Get("干得漂亮！迎接真正的挑战吧");
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.TeachTwoOver)
        {
            talkLabel.text = Localization.Get("弹无虚发！继续战斗吧");
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UITalk)
        {
            talkLabel.text = Localization.Get("恭喜您通过全部考验");
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.WeaponShopBegin)
        {
            talkLabel.text = Localization.Get("你已经解锁了枪械库，请随我来");
        }
        

        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.TeachSniperBegin)
        {
            talkLabel.text = Localization.Get("很好，现在我们学习使用狙击枪");
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIHard)
        {
            talkLabel.text = Localization.Get("恭喜你解锁了第一章的困难模式" );
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UINewModel)
        {
            talkLabel.text = Localization.Get("恭喜你解锁了新模式");
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIUpGradeGirl)
        {
            talkLabel.text = Localization.Get("“武器强化”开启");
        }
        else if (Main.Instance.TeachManager.State == TeachManager.TeachState.UIUpGrideBegin)
        {
            talkLabel.text = Localization.Get("强化武器，使自己的武器更给力！");
        }
	}
}
