using System.Collections;
using UnityEngine;

/// <summary>
/// The main menu page of the top menu. Its buttons open the other pages and push their ids on
/// TopMenu's page stack; TopMenu.ToBack closes them again.
/// </summary>
public class MainMenuPanel : MonoBehaviour
{
	public TopMenu topMenu;
	public MissionPanel missionPanel;
	public GameObject killPanel;
	public GameShop gameShop;
	public GameObject MadelPanel;
	public ShopMenu.ShopUIController ScrShopUIController;

	public UIButton btnMission;
	public UIButton VipButton;
	public UISprite lockKill;
	public GameObject PlayerUpGradePage;

	void Start()
	{
		Refresh();
	}

	/// <summary>Shows the kill mode's lock while the main menu is not unlocked.</summary>
	public void Refresh()
	{
		lockKill.gameObject.SetActive(!PlayerData.Instance.unlockMainMenu);
	}

	public void OnMission()
	{
		if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.UIMain)
		{
			topMenu.TeachMenu.teachUI.NextButton();
			// The lesson picks the weapon first; the weapon page's start then opens the missions.
			PlayerData.Instance.LastIsMission = true;
			OpenPage(topMenu.weaponPage.gameObject, 6);
			return;
		}
		UIPageData.SetLastPage(UIPageData.Page.Mission);
		OpenPage(missionPanel.gameObject, 5);
	}

	public void OnKill()
	{
		if (!PlayerData.Instance.unlockMainMenu)
		{
			return;
		}
		UIPageData.SetLastPage(UIPageData.Page.Kill);
		OpenPage(killPanel, 4);
	}

	public void OnWeaponShop()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
		gameObject.SetActive(false);
		topMenu.ToGameWeaponShop(GameShop.PageType.Weapon);
	}

	public void OnWeaponRoom()
	{
		OpenPage(topMenu.weaponPage.gameObject, 6);
	}

	public void OnMadel()
	{
		gameObject.SetActive(false);
		topMenu.ToMadelPage();
	}

	public void OnDiamond()
	{
		gameObject.SetActive(false);
		topMenu.ToDiamondPage();
	}

	public void OnVip()
	{
		VipPage.Creat();
	}

	/// <summary>The abilities page opens over the menu from the level pane, and closes by its own button.</summary>
	public void OnPlayerUpGrade()
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
		PlayerUpGradePage.SetActive(true);
	}

	public void OnPlayerUpGradeClose()
	{
		PlayerUpGradePage.SetActive(false);
	}

	private void OpenPage(GameObject page, int pageId)
	{
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
		gameObject.SetActive(false);
		page.SetActive(true);
		topMenu.PageList?.Add(pageId);
	}

	/// <summary>
	/// Runs after the weapon room level is asked for: once it has loaded, opens the upgrade menu
	/// of the shop, noting the figure the recommendation asks to raise.
	/// </summary>
	public IEnumerator EnterShoptest(UIRecommandView.UIRecommandViewData data)
	{
		yield return null;
		ScrShopUIController.ScrUpgradeUI.ScrRequiredInfomation.RequiredType = MissionData.GetRecommendationStatisticType(data.missionData.GetRecommendationType(data.recIdx));
		ScrShopUIController.EnterShopScene();
		ScrShopUIController.EnterUpgradeMenu();
	}
}
