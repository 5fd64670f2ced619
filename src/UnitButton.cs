/*
 * One medal button in the grid; buttonID is the same index as its scroll panel and data unit.
 */
using UnityEngine;

public class UnitButton : MonoBehaviour {

    public UISprite sprite;
    public int buttonID;
    public MadelMarkPage MarkPage;
    public MadelScrollPage ScrollPage;
    public UISprite MarkBack ;
    public UISprite Mark ;

    /// <summary>
    /// Plays the click sound and centres the scroll panel with the same index.
    /// </summary>
    public void onTouch()
    {
        SoundManager.PlaySFX(DHSound.Instance.button_click_selectlevel);
        ScrollPage.PanelList[buttonID].ToCenter();
    }

    // Update is called once per frame
    void Update () {
	
	}
    /// <summary>
    /// Types 1 to 5 pick icon numbers 5, 1, 2, 4, 3 (others use 0), and stage picks the background
    /// and icon suffix, e.g. type 3 at stage 1 gives "icon2_3" on orange.
    /// </summary>
    public void setMark(int type, int stage)
    {
        int markType = 0;
        if (type == 1)
        {
            markType = 5;
        }
        else if (type == 2)
        {
            markType = 1;
        }
        else if (type == 3)
        {
            markType = 2;
        }
        else if (type == 4)
        {
            markType = 4;
        }
        else if (type == 5)
        {
            markType = 3;
        }

        if (stage == 0)
        {
            MarkBack.spriteName = "MedalBackBlack";
            Mark.spriteName = "icon" + markType + "_2";
        }
        if (stage == 1)
        {
            MarkBack.spriteName = "MedalBackOrange";
            Mark.spriteName = "icon" + markType + "_3";
        }
        if (stage == 2)
        {
            MarkBack.spriteName = "MedalBackWhite";
            Mark.spriteName = "icon" + markType + "_1";
        }

        // Keeps the button's normal state on the same background.
        MarkBack.gameObject.GetComponent<UIButton>().normalSprite = MarkBack.spriteName;
    }
}
