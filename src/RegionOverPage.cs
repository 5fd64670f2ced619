/*
 * Shows the region-complete page. Creat loads the prefab under the UI root, picks the title from
 * RegionName by region ID, and sets a fixed chapter label for regions 1 to 4. When the page is
 * finished, CheckFinish moves the saved progress to the next region's first mission and removes
 * the page.
 */
using System.Collections.Generic;
using AlviNia;
using UnityEngine;

public class RegionOverPage : MonoBehaviour
{
    public UILabel Region;
    public UILabel Title;
    public List<string> UnlockRegion;
    public List<string> RegionName;
    private string TitleText = string.Empty;

    void Start()
    {
        Title.text = TitleText;
    }

    void Update()
    {

    }

    public void CheckFinish()
    {
        // Advances the saved region by one and restarts its mission count at 0.
        SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastRegionID(SingletonMonoBehaviour<Main>.Instance.PlayerData.GetLastRegionID() + 1);
        SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastMissionID(0);
        Destroy(gameObject);
    }

    public static void Creat(int regionID)
    {
        GameObject page = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/RegionOverPage", typeof(GameObject));
        GameObject pageCreat = NGUITools.AddChild(SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, page);
        RegionOverPage region = pageCreat.GetComponent<RegionOverPage>();
        // TitleText is set here, before the page's Start copies it into Title. regionID is
        // 1-based, so an ID of 0 is out of range.
        region.TitleText = pageCreat.GetComponent<RegionOverPage>().RegionName[regionID - 1];
        // Only IDs 1 to 4 get a chapter label; any other ID keeps the prefab's text.
        if (regionID == 1)
        {
            region.Region.text = "第一章";
        }
        else if (regionID == 2)
        {
            region.Region.text = "第二章";
        }
        else if (regionID == 3)
        {
            region.Region.text = "第三章";
        }
        else if (regionID == 4)
        {
            region.Region.text = "第四章";
        }
    }
}
