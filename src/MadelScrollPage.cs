/*
 * Builds the fifty-entry medal list and restacks it every frame. Start reuses the template panel
 * as entry 0, clones the rest, links each to the one above, fills them from MadelDataManager and
 * counts earned medals into TotalMadelCount. Update places each panel below its predecessor by
 * that panel's current clip height, so panels that UnitPanel grows or shrinks push the rest down.
 */
using UnityEngine;
using System.Collections.Generic;

public class MadelScrollPage : MonoBehaviour {

    public UnitPanel UnitPane;
    public UIScrollBar ScrollBar ;
    public UIScrollView ScrollView ;
    public MadelDataManager MadelData;
    public UILabel TotalMadelCount;
    public UIWidget widget;
    private List<UnitPanel> panelList;
    public List<UnitPanel> PanelList { get { return panelList; } }
    Vector2 Size;
    Vector3 LastScrollViewPosition;

    // Use this for initialization
    void Start () {
        // Replaces any inspector value with the shared manager, whose LoadData must have run
        // before this Start.
        MadelData = Main.Instance.MadelDataManager;
        panelList = new List<UnitPanel>();
        int earnedCount = 0;
        for (int i = 0; i < 50; ++i)
        {
            UnitPanel clone;
            if (i == 0)
            {
                clone = UnitPane;
            }
            else
            {
                clone = Instantiate(UnitPane) as UnitPanel;
                clone.transform.parent = UnitPane.gameObject.transform.parent;
                clone.transform.localScale = UnitPane.gameObject.transform.localScale;
                clone.transform.localPosition = UnitPane.transform.localPosition + new Vector3(0, -i * UnitPane.thisPanel.GetViewSize().y, 0);
            }
            
            clone.name = "UnitPane" + (i + 1);
            clone.panelID = i;
            if (i > 0)
            {
                clone.upPanel = panelList[i - 1];
            }


            // Panels beyond the loaded rows keep the template's content; a stage above zero counts
            // both unclaimed and claimed medals, so twelve such units show "12/50".
            if (MadelData.madelDataUnit.Count > i)
            {
                clone.setTitle(MadelData.madelDataUnit[i].title);
                clone.setDescribe(MadelData.madelDataUnit[i].describe);
                clone.setBarPercent(MadelData.madelDataUnit[i].currentcount, MadelData.madelDataUnit[i].needcount);
                clone.setMark(MadelData.madelDataUnit[i].type, MadelData.madelDataUnit[i].stage);
                clone.setGift(MadelData.madelDataUnit[i].giftList, MadelData.madelDataUnit[i].giftCountList, MadelData.madelDataUnit[i].stage);

                if (MadelData.madelDataUnit[i].stage > 0)
                {
                    ++earnedCount;
                }
            }
            TotalMadelCount.text = string.Empty + earnedCount + "/50";
            panelList.Add(clone);
        }

        panelList[0].ToCenter();
    }
    
	// Update is called once per frame
	void Update () {
        Size = widget.localSize;
        float y = ScrollView.transform.localPosition.y - LastScrollViewPosition.y;
        for (int i = 0; i < panelList.Count; ++i)
        {
            if(i != 0)
            {
                // A panel whose predecessor sits at y 0 with clip height 80 lands at y -100,
                // leaving a 20-unit gap.
                panelList[i].transform.localPosition = panelList[i - 1].transform.localPosition + new Vector3(0, -panelList[i - 1].thisPanel.baseClipRegion.w - 20f, 0);
            }

            // x is half the widget width less 320, e.g. 400 for a width of 1440.
            panelList[i].transform.localPosition = new Vector3(Size.x * 0.5f - 320f, panelList[i].transform.transform.localPosition.y, panelList[i].transform.transform.localPosition.z);

        }

        LastScrollViewPosition = ScrollView.transform.localPosition;
	}
}
