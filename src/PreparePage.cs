/*
 * Runs the pre-mission screen. After a short delay it shows the player's counts of three tools,
 * and each buy button adds five of one tool and refreshes its label. The primary and secondary
 * weapon icons are refreshed every frame. Each time the screen is shown, it checks whether the
 * repair prompt should open.
 */
using System.Collections.Generic;
using AlviNia;
using UnityEngine;

public class PreparePage : MonoBehaviour
{
    public GameObject playerCamera;
    public UISprite weapon1;
    public UISprite weapon2;
    private PlayerData playerdata;
    public GameObject[] ToolPane = new GameObject[4];
    private UILabel[] toolCountLable = new UILabel[4];

    void Start()
    {
        StartCoroutine(toStart());
    }

    System.Collections.IEnumerator toStart()
    {
        // Waits 0.1 s before reading PlayerData and the tool labels. Until then playerdata is
        // null, so BuyTool2 to BuyTool4 depend on this having run.
        yield return new WaitForSeconds(0.1f);
        playerdata = SingletonMonoBehaviour<Main>.Instance.PlayerData;
        for (int i = 0; i < 4; i++)
        {
            // Every pane needs a child named ToolCount with a UILabel. Pane 0's label is cached
            // here but keeps its prefab text.
            toolCountLable[i] = ToolPane[i].FindChildByName("ToolCount").GetComponent<UILabel>();
            if (i == 1)
            {
                toolCountLable[i].text = string.Empty + playerdata.GetToolCurrency(AlviNia.Enums.eTool.ToolTelephoto);
            }
            if (i == 2)
            {
                toolCountLable[i].text = string.Empty + playerdata.GetToolCurrency(AlviNia.Enums.eTool.ToolSlow);
            }
            if (i == 3)
            {
                toolCountLable[i].text = string.Empty + playerdata.GetToolCurrency(AlviNia.Enums.eTool.ToolBullet);
            }
        }
    }

    void Update()
    {
        // Refreshed every frame so that a weapon swapped into either slot shows at once.
        weapon1.spriteName = WeaponImage.GetWeaponImageName(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary)); ;
        weapon2.spriteName = WeaponImage.GetWeaponImageName(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary)); ;
    }

    void OnEnable()
    {
        // Each time this page is shown, the repair prompt opens if its conditions hold.
        RepairPage.CheckReapir();
    }

    public void BuyTool1()
    {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
    }

    public void BuyTool2()
    {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
        // Adds five of the tool and shows the new count; no currency is taken here.
        playerdata.AddToolCurrency(AlviNia.Enums.eTool.ToolTelephoto, 5);
        toolCountLable[1].text = string.Empty + playerdata.GetToolCurrency(AlviNia.Enums.eTool.ToolTelephoto);
    }

    public void BuyTool3()
    {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
        playerdata.AddToolCurrency(AlviNia.Enums.eTool.ToolSlow, 5);
        toolCountLable[2].text = string.Empty + playerdata.GetToolCurrency(AlviNia.Enums.eTool.ToolSlow);
    }

    public void BuyTool4()
    {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
        playerdata.AddToolCurrency(AlviNia.Enums.eTool.ToolBullet, 5);
        toolCountLable[3].text = string.Empty + playerdata.GetToolCurrency(AlviNia.Enums.eTool.ToolBullet);
    }

    public void startPlayerCamera()
    {
    }



}
