/*
 * One medal entry in the scroll list. Update reads the panel's world y each frame: near the centre
 * it widens the clip region from a small strip to full size, tints the cover, reports panelID to
 * the grid page as the selection and, when the list is not dragged for more than ten frames, snaps
 * itself to the centre. The set methods fill title, description, progress, gifts, icon and claim
 * button from a MadelDataUnit, and setMark decides whether full size is the big or middle region.
 * getGift turns a reached medal into a claimed one on this panel and its grid button and opens the
 * gift menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitPanel : MonoBehaviour {

    public UIPanel thisPanel ;
    /// <summary>
    /// Panel directly above in the list; its size decides where this one starts to grow.
    /// </summary>
    public UnitPanel upPanel ;
    public UILabel label;
    public MadelMarkPage markPage;
    public MadelScrollPage madelScrollPage;
    /// <summary>
    /// Three gift slots; setGift fills them left to right.
    /// </summary>
    public GameObject[] Gift = new GameObject[3];

    /// <summary>
    /// Clip regions as centre x, centre y, width, height: big (276 tall) for reached medals, middle
    /// (200) otherwise, small (80) away from the centre.
    /// </summary>
    Vector4 bigRegion = new Vector4(23f, -164f, 450, 276f);
    Vector4 middleRegion = new Vector4(23f, -126f, 450, 200f);
    Vector4 smallRegion = new Vector4(23f, -66f, 450, 80f);

    public int panelID;
    public UIScrollView ScrollView;
    public UISprite CoverPane ;
    public UIWidget HidePane ;
    public UISprite MarkBack;
    public UISprite Mark ;

    public UILabel TitleLabel ;
    public UILabel DiscribeLabel ;

    public UISlider BarSlider ;
    public UILabel BarLabel ;
    public UIButton GetButton ;
    private UILabel getButtonLabel ;
    public UIDragScrollView drag ;

    private int pagetype;
    public int PageType
    {
        get
        { return pagetype; }
        set
        { pagetype = value; }
    }

    /// <summary>
    /// Consecutive frames spent resting in the highlight band.
    /// </summary>
    private int centertimes = 0;
    private Vector4 thisRegion;

    public bool isbig = false;
    /// <summary>
    /// Asks the nearest UICenterOnChild above to centre this panel, then retries every 0.01 s until
    /// its world y lies within 0.01 of zero.
    /// </summary>
    public void ToCenter()
    {
        centertimes = 0;
        UICenterOnChild centerOnChild = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        if (centerOnChild != null && centerOnChild.enabled)
        {
            centerOnChild.CenterOn(transform);
            
        }
        if (transform.position.y <= -0.01 || transform.position.y >= 0.01f)
        {
            StartCoroutine(Delay_ToCenter());
        }
        
    }

    IEnumerator Delay_ToCenter()
    {
        yield return new WaitForSeconds(0.01f);
        ToCenter();
    }

	// Use this for initialization
	void Start () {
        getButtonLabel = GetButton.GetComponentInChildren<UILabel>();
    }
    
    // Update is called once per frame
    void Update () {
        if (isbig)
        {
            thisRegion = bigRegion;
        }
        else
        {
            thisRegion = middleRegion;
        }

        // The panel grows from beginY below the centre and shrinks back by markY above it; when
        // the panel above is not big, growth starts closer to the centre (0.61 instead of 0.82).
        float markY = 0.27f;
        float beginY = 0.82f;
        if (upPanel != null)
        {
            if (upPanel.isbig == false)
            {
                beginY = 0.61f;
            }
        }
        if (transform.position.y > -beginY)
        {
            if (transform.position.y < markY)
            {
                if (transform.position.y > -beginY && transform.position.y < -0.01f)
                {
                    // Height rises linearly from 80 at -beginY to full at the centre, e.g. a big
                    // panel with beginY 0.82 at y -0.41 gets 80 + 0.41 × 196 / 0.82 = 178, with
                    // clip centre -178/2 - 26 = -115.
                    float pureheight = 80f + (transform.position.y + beginY) * ((thisRegion.w - 80f) / beginY);
                    thisPanel.baseClipRegion = new Vector4(smallRegion.x, -pureheight * 0.5f - 26f, smallRegion.z, pureheight);
                }
                else if (transform.position.y < markY && transform.position.y > 0.01f)
                {
                    // Mirror case above the centre, e.g. a middle panel at y 0.135 gets 80 + 0.135
                    // × 120 / 0.27 = 140.
                    float pureheight = 80f + (markY - transform.position.y) * ((thisRegion.w - 80f) / markY);
                    thisPanel.baseClipRegion = new Vector4(smallRegion.x, -pureheight * 0.5f - 26f, smallRegion.z, pureheight);
                }
                else
                {
                    thisPanel.baseClipRegion = thisRegion;
                }

            }
            else
            {
                thisPanel.baseClipRegion = smallRegion;
            }

        }
        else
        {
            thisPanel.baseClipRegion = smallRegion;
        }
        

        // The highlight band is half the growth range, from -beginY/2 to markY/2; inside it this
        // panel becomes the grid selection, and the button's hover, pressed and disabled colours
        // match the tint so touching the cover keeps it.
        if (transform.position.y > -beginY  * 0.5f)
        {
            if (transform.position.y < markY  * 0.5f)
            {
                markPage.selectID = panelID;
                
                CoverPane.color = new Color(0.99f, 0.4f, 0.05f);
                CoverPane.gameObject.GetComponent<UIButton>().hover = new Color(0.99f, 0.4f, 0.05f);
                CoverPane.gameObject.GetComponent<UIButton>().pressed = new Color(0.99f, 0.4f, 0.05f);
                CoverPane.gameObject.GetComponent<UIButton>().disabledColor = new Color(0.99f, 0.4f, 0.05f);
            }
            else
            {
                CoverPane.color = Color.white;
                CoverPane.gameObject.GetComponent<UIButton>().hover = Color.white;
                CoverPane.gameObject.GetComponent<UIButton>().pressed = Color.white;
                CoverPane.gameObject.GetComponent<UIButton>().disabledColor = Color.white;
            }
        }
        else
        {
            CoverPane.color = Color.white;
            CoverPane.gameObject.GetComponent<UIButton>().hover = Color.white;
            CoverPane.gameObject.GetComponent<UIButton>().pressed = Color.white;
            CoverPane.gameObject.GetComponent<UIButton>().disabledColor = Color.white;
        }

        // 0 when collapsed to the 80 strip and 1 at full size, e.g. 178 of 276 gives (178 - 80) /
        // 196 = 0.5.
        HidePane.alpha = (thisPanel.baseClipRegion.w - smallRegion.w) / (thisRegion.w - smallRegion.w);
        if (transform.position.y < markY * 0.5f)
        {
            if (transform.position.y > -beginY * 0.5f)
            {
                // Dragging or leaving the band restarts the count; on the eleventh resting frame
                // ToCenter runs and resets it.
                if (ScrollView.isDragging == false)
                {
                    ++centertimes;
                    if (centertimes > 10)
                    {
                        ToCenter();
                    }
                }
                else
                {
                    centertimes = 0;
                }
            }
            else
            {
                centertimes = 0;
            }
        }
        else
        {
            centertimes = 0;
        }
    }
    /// <summary>
    /// Same type-to-icon mapping as UnitButton.setMark but with this list's own backgrounds and
    /// suffixes; any stage above zero makes the panel use the big region.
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
            MarkBack.spriteName = "MedalBackGray";
            Mark.spriteName = "icon" + markType + "_1";
        }
        else if (stage == 1)
        {
            MarkBack.spriteName = "MedalBackOrange";
            Mark.spriteName = "icon" + markType + "_3";
        }
        else if (stage == 2)
        {
            MarkBack.spriteName = "MedalBackWhite";
            Mark.spriteName = "icon" + markType + "_2";
        }

        if (stage > 0)
        {
            isbig = true;
        }
        else
        {
            isbig = false;
        }

        setStage(stage);
    }

    /// <summary>
    /// e.g. 30 of 100 puts the slider at 0.3 and the label at "30/100".
    /// </summary>
    public void setBarPercent(float current, float max)
    {
        BarSlider.value = current / max;
        BarLabel.text = string.Empty + current +"/"+ max;
    }

    public void setTitle(string title)
    {
        TitleLabel.text = Localization.Get(title) ;
    }

    public void setDescribe(string describe)
    {
        DiscribeLabel.text = Localization.Get(describe) ;
    }
    /// <summary>
    /// All three slots are first hidden at x -120, 0 and 120; then the first giftlist.Count slots
    /// are shown, one gift moving to 0 and two to -60 and 60 so they stay centred; giftlist must
    /// have at most three entries.
    /// </summary>
    public void setGift(List<int> giftlist, List<int> giftcountlist, int stage)
    {
        for (int i = 0; i < 3; ++i)
        {
            Gift[i].SetActive(false);
            Gift[i].transform.localPosition = new Vector3(120 * (i - 1), Gift[i].transform.localPosition.y, Gift[i].transform.localPosition.z);
        }
        for (int i = 0; i < giftlist.Count; ++i)
        {
            Gift[i].SetActive(true);
            if (giftlist.Count == 1)
            {
                Gift[i].transform.localPosition = new Vector3(120 * (i - 1) + 120, Gift[i].transform.localPosition.y, Gift[i].transform.localPosition.z);
            }
            if (giftlist.Count == 2)
            {
                Gift[i].transform.localPosition = new Vector3(120 * (i - 1) + 60, Gift[i].transform.localPosition.y, Gift[i].transform.localPosition.z);
            }


            UISprite giftImage = Gift[i].GetComponent<UISprite>();
            // Ids 1 to 5 choose a sprite; any other id keeps the slot's previous sprite.
            if (giftlist[i] == 1)
            {
                giftImage.spriteName = "ToolScout";
            }
            if (giftlist[i] == 2)
            {
                giftImage.spriteName = "ToolBullet";
            }
            if (giftlist[i] == 3)
            {
                giftImage.spriteName = "ToolSlow";
            }
            if (giftlist[i] == 4)
            {
                giftImage.spriteName = "Energy";
            }
            if (giftlist[i] == 5)
            {
                giftImage.spriteName = "Diamond";
            }

            // Claimed gifts use the sprite name with "1" appended, e.g. "Diamond1".
            if(stage == 2)
            {
                giftImage.spriteName = giftImage.spriteName + 1;
            }

            UILabel giftLabel = Gift[i].FindChildByName("Label").GetComponent<UILabel>();
            giftLabel.text = string.Empty + giftcountlist[i];
        }
    }

    public void setStage(int stage)
    {
        // Fetched again because setMark can call this before Start has run on a freshly cloned
        // panel.
        getButtonLabel = GetButton.GetComponentInChildren<UILabel>();
        // Stage 1 makes the button orange and clickable, stage 2 grey and disabled; stage 0 leaves
        // it unchanged.
        if (stage == 1)
        {
            getButtonLabel.text = Localization.Get("领取");
            GetButton.gameObject.GetComponent<UISprite>().color = new Color(1f, 102f/255f, 0f);
            GetButton.hover = new Color(1f, 102f / 255, 0f);
            GetButton.pressed = new Color(1f, 102f / 255, 0f);
            GetButton.disabledColor = new Color(1f, 102f / 255, 0f);
            GetButton.enabled = true;
        }
        else if (stage == 2)
        {
            getButtonLabel.text = Localization.Get("已领取");
            GetButton.gameObject.GetComponent<UISprite>().color = Color.grey;
            GetButton.hover = Color.grey;
            GetButton.pressed = Color.grey;
            GetButton.disabledColor = Color.grey;
            GetButton.enabled = false;
        }
    }
    /// <summary>
    /// Acts only on a reached, unclaimed medal: redraws this panel and the grid button with the
    /// same panelID at stage 2, plays the award sound and opens GetGiftMenu under the UI root with
    /// the unit and its index.
    /// </summary>
    public void getGift()
    {
        MadelDataManager.MadelDataUnit mdu = madelScrollPage.MadelData.madelDataUnit[panelID];
        if (mdu.stage == 1)
        {
            mdu.stage = 2;
            setMark(mdu.type, mdu.stage);
            setStage(mdu.stage);
            setGift(mdu.giftList, mdu.giftCountList, mdu.stage);
            markPage.buttonList[panelID].setMark(mdu.type, mdu.stage);

            SoundManager.PlaySFX(DHSound.Instance.fx_get_award);
            GameObject getGiftPrfb = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/GetGiftMenu", typeof(GameObject));
            GameObject getGiftClone = NGUITools.AddChild(Main.Instance.UIRoot.gameObject, getGiftPrfb);
            GetGiftMenu getGiftMenu = getGiftClone.GetComponent<GetGiftMenu>();
            getGiftMenu.Init(mdu, panelID);
        }
    }

    public void CenterSound()
    {
        SoundManager.PlaySFX(DHSound.Instance.button_click_selectlevel);
    }
}
