/*
 * Lays out fifty medal buttons cloned from a hidden template and keeps a selection frame on the
 * button whose panel is centred in the scroll list. Init places them in seven rows of eight, with
 * two in the last row, and marks each from the same-index unit in the scroll page's data.
 * UnitPanel sets selectID as panels pass the centre, and Update moves selectPane after it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MadelMarkPage : MonoBehaviour {

    public UnitButton unitButton;
    public UIWidget Widget;
    public UISprite selectPane;
    public MadelScrollPage scrollPage;
    Vector2 Size;

    public int selectID;
    [SerializeField]
    public List<UnitButton> buttonList;
	// Use this for initialization
	void Start () {
        // Init runs up to its first yield right here, so buttonList is created on the next line
        // before Init resumes and adds to it.
        StartCoroutine(Init());
        buttonList = new List<UnitButton>();
    }

    IEnumerator Init()
    {
        yield return new WaitForSeconds(0f);

        Size = Widget.localSize;

        for (int i = 0; i < 7; ++i)
        {
            for (int j = 0; j < 8; ++j)
            {
                int bid = i * 8 + j;
                if (bid < 50)
                {
                    int i_ = i;
                    int j_ = j;
                    if(i == 6)
                    {
                        j_ = j + 3;
                    }
                    UnitButton clone;
                    clone = Instantiate(unitButton) as UnitButton;
                    clone.transform.parent = unitButton.gameObject.transform.parent;
                    clone.transform.localScale = unitButton.gameObject.transform.localScale;
                    // Column j_ sits (j_ - 3.5) eighths of 45% of the width from a point 26% left
                    // of centre, and row i_ sits (3 - i_) sevenths of 60% of the height from 8%
                    // below centre; row 6 is shifted three columns so its two buttons land in
                    // columns 3 and 4.
                    clone.transform.localPosition = new Vector3(-0.26f * Size.x + Size.x * 0.45f / 8.0f * (-3.5f + j_), -0.08f * Size.y + Size.y * 0.6f/7 * (3 - i_), 0f);
                    clone.buttonID = bid;
                    clone.name = "UnitMark" + (bid + 1);
                    // Requires madelDataUnit to hold at least 50 units.
                    clone.setMark(scrollPage.MadelData.madelDataUnit[bid].type, scrollPage.MadelData.madelDataUnit[bid].stage);
                    buttonList.Add(clone);
                }
            }
        }
        unitButton.gameObject.SetActive(false);

        selectID = 0;
        buttonList[0].onTouch();
        scrollPage.TotalMadelCount.transform.localPosition = new Vector3(-0.26f * Size.x, scrollPage.TotalMadelCount.transform.localPosition.y, scrollPage.TotalMadelCount.transform.localPosition.z);
    }
	
	// Update is called once per frame
	void Update () {
        if (buttonList.Count > 0)
        {
            selectPane.transform.localPosition = buttonList[selectID].transform.localPosition;
        }
	}

    void OnEnable()
    {
        Umeng.Analytics.PageBegin("勋章馆");
        Umeng.Analytics.Event("ClickMadel", "ClickMadel");
    }

    void OnDisable()
    {
        Umeng.Analytics.PageEnd("勋章馆");
    }
}
