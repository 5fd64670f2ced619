/*
 * Runs the menu's top bar and a stack of page ids used for back navigation. PageList holds page
 * ids with the current page last; the To methods show a page and push its id, while ToBack hides
 * the top page, shows the one below it again and pops. Update sets the bar's title and its
 * Set/Back buttons from the top id. UpdateData refreshes the currency, level, energy, achievement
 * and VIP displays each frame, runs the one-time menu setup and handles the Escape key. Fit_Screen
 * lays out the bar's widgets as fractions of its width once after start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Umeng;

public class TopMenu : SingletonMonoBehaviour<TopMenu>
{
    public const float kHeight = 70;
    public UISprite[] InfoPane = new UISprite[3]; //金钱 体力 钻石

    public bool enableVIP = false;

    public UISprite TopBack;
    public UIWidget LevelPane;
    public UISprite AchievementButton; //成就
    public UILabel AchievementLabel; //成就条数

    public UISprite PageShow; //页面描述
    public UISprite BackButton; //返回
    public UISprite SetButton; //设置
    public UISlider LevelBar;

    public UILabel LevelLabel;

    public UILabel EnergyLabel; //体力值
    public UILabel MoneyLabel; //金钱
    public UILabel GoldLabel; //钻石

    public UILabel PageTitle;

    public MainMenuPanel MainMenu;
    public GameObject MadelPage;
    public GameObject playerCamera;

    public PreparePage preparePage; //预备页面
    public DiamondPage diamondPage;
    public ShopPage shopPage; //钻石页面
    public TeachMenu TeachMenu; //教学页面
    public RepairPage RepairPage; //修复页面
    public GameObject LoadingPage;

    public List<int> PageList; //层级。
    public GameObject UIRootContainer;
    public GameObject ShopContainer;
    public MissionPanel missionPanel;
    public UISprite vipMark;

    public WeaponMainController weaponPage; //武器库
    public WeaponUpgradeController weaponUpGrade; //武器升级

    public static int thisLevel;

    /// <summary>Page ids of PageList, as listed above.</summary>
    public enum MenuIndex
    {
        ChooseMode = 4,
        MissionMenu = 5,
    }

    private Vector2 Size;
    /// <summary>
    /// Stays false until MadelDataManager exists, so UpDataMadelLable is retried each frame until
    /// then.
    /// </summary>
    private bool MadelCountIsOK = false;
    /// <summary>
    /// Guards the one-time menu setup in UpdateData: the menu music, the daily gift check and
    /// restoring the last page.
    /// </summary>
    private bool HasCheckLoadFinish = false;

	// Use this for initialization
	void Start ()
    {
        // Outside the real game a fake UI is created and PageList stays null; Update then leaves
        // the page title and the Escape key alone.
        if (!UmengGame.IsRealGame())
        {
            FakeUI.Creat();
            return;
        }

        // The stack always starts with page 0, the main menu, at its bottom, and ToBack never pops
        // below one entry.
        PageList = new List<int>();
        PageList.Add(0);
        
        StartCoroutine(Fit_Screen());
        if (UIPageData.GetLastPage() == UIPageData.Page.Main)
        {
            MainMenu.gameObject.SetActive(true);
        }
        else
        {
            MainMenu.gameObject.SetActive(false);
        }
	}

    IEnumerator Fit_Screen()
    {
        // Yielding a plain float makes Unity resume on the next frame, so localSize is read after
        // the first frame.
        yield return 0.1f;
        Size = this.gameObject.GetComponent<UIWidget>().localSize;

        // Example with a width of 1200: each info pane gets width 192 and x positions 100, 300 and
        // 500. On the left, LevelPane sits at -120, the achievement button at -252, PageShow at
        // -408 with width 180, and Back and Set both at -558 with width 48. They can share that
        // spot because Update shows only one of them.
        for (int i = 0; i < 3; i++)
        {
            InfoPane[i].width = (int)(Size.x * 0.16f);
            InfoPane[i].gameObject.transform.localPosition = new Vector2((0.5f + i) * (Size.x / 6.0f), InfoPane[i].gameObject.transform.localPosition.y);
        }

        LevelPane.gameObject.transform.localPosition = new Vector2(-0.1f * Size.x, LevelPane.gameObject.transform.localPosition.y);
        AchievementButton.gameObject.transform.localPosition = new Vector2(-0.21f * Size.x, AchievementButton.gameObject.transform.localPosition.y);
        PageShow.width = (int)(Size.x * 0.15f);
        PageShow.gameObject.transform.localPosition = new Vector2(-0.34f * Size.x, PageShow.gameObject.transform.localPosition.y);
        BackButton.width = (int)(Size.x * 0.04f);
        BackButton.gameObject.transform.localPosition = new Vector2(-0.465f * Size.x, BackButton.gameObject.transform.localPosition.y);
        SetButton.width = (int)(Size.x * 0.04f);
        SetButton.gameObject.transform.localPosition = new Vector2(-0.465f * Size.x, SetButton.gameObject.transform.localPosition.y);      
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Runs before the null check, so the data refresh also happens when PageList was never
        // created.
        UpdateData();
        if (PageList == null)
        {
            return;
        }

        // Only page 0 shows the Set button; every other top page shows Back in the same place. Ids
        // without a case below leave the previous title in place.
        if (PageList[PageList.Count - 1] == 0)
        {
            PageTitle.text = Localization.Get("主菜单");
            SetButton.gameObject.SetActive(true);
            BackButton.gameObject.SetActive(false);
        }
        else
        {
            SetButton.gameObject.SetActive(false);
            BackButton.gameObject.SetActive(true);
        }
        // Ids 1 and 8 use the same title key.
        if (PageList[PageList.Count - 1] == 1)
        {
            PageTitle.text = Localization.Get("武器强化");
        }
        if (PageList[PageList.Count - 1] == 2)
        {
            PageTitle.text = Localization.Get("枪械库");
        }
        if (PageList[PageList.Count - 1] == 3)
        {
            PageTitle.text = Localization.Get("成就");
        }
        if (PageList[PageList.Count - 1] == 4)
        {
            PageTitle.text = Localization.Get("杀戮模式");
        }
        if (PageList[PageList.Count - 1] == 5)
        {
            PageTitle.text = Localization.Get("闯关模式");
        }
        if (PageList[PageList.Count - 1] == 6)
        {
            PageTitle.text = Localization.Get("选择武器");
        }
        if (PageList[PageList.Count - 1] == 7)
        {
            PageTitle.text = Localization.Get("商城");
        }
        if (PageList[PageList.Count - 1] == 8)
        {
            PageTitle.text = Localization.Get("武器强化");
        }

        // The camera is looked up by name each frame until it is found, because ToLoadMainScene
        // reactivates it.
        if (playerCamera == null)
        {
            playerCamera = GameObject.Find("PlayerCamera");
        }
	}

    void UpdateData()
    {
        // Nothing below runs during a mission or before PlayerData exists, and that includes the
        // Escape handling.
        if(SingletonMonoBehaviour<Main>.Instance.MissionManager.IsMissionActive)
        {
            return;
        }
        if (SingletonMonoBehaviour<Main>.Instance.PlayerData == null)
        {
            return;
        }
        
        // This runs on the first frame that passes the checks above rather than in Start, since it
        // needs PlayerData.
        if (!HasCheckLoadFinish)
        {
            SoundManager.Play(SingletonMonoBehaviour<DHSound>.Instance.MenuBGM, true);
            HasCheckLoadFinish = true;
            checkTeach();
            setPage();
        }
        
        MoneyLabel.text = SingletonMonoBehaviour<Main>.Instance.PlayerData.GetCurrency(Enums.eCurrency.Soft).ToString();
        GoldLabel.text = SingletonMonoBehaviour<Main>.Instance.PlayerData.GetCurrency(Enums.eCurrency.Hard).ToString();
        LevelLabel.text = (SingletonMonoBehaviour<Main>.Instance.PlayerData.Level.Level).ToString();
        LevelBar.value = SingletonMonoBehaviour<Main>.Instance.PlayerData.Level.GetXPBarValue();

        EnergyManage.CheckEnergy();
        StringBuilder builder = StringBuilderPool.GetPooled();
        // Shows current over max, for example "3/5", and returns the pooled builder afterwards.
        // Infinite energy replaces this text.
        EnergyLabel.text = builder.AppendFormat("{0}/{1}", EnergyManage.GetEnergy(),EnergyManage.maxEnergy).ToString();
        if (PlayerData.Instance.GetInfiniteEnergy())
        {
            EnergyLabel.text = Localization.Get("无限体力");
        }
        StringBuilderPool.Discard(builder);
        if (!MadelCountIsOK)
        {
            UpDataMadelLable();
        }
        // A nonzero VIP value shows the mark and hides the menu's VIP button. With VIP at zero,
        // the two switch back only when enableVIP is set; otherwise they keep their current state.
        if (PlayerData.Instance.GetVIP()!= 0)
        {
            vipMark.gameObject.SetActive(true);
            if (MainMenu != null)
            {
                MainMenu.VipButton.gameObject.SetActive(false);
            }
        }
        else if(enableVIP)
        {
            if (MainMenu != null)
            {
                MainMenu.VipButton.gameObject.SetActive(true);
            }
            vipMark.gameObject.SetActive(false);
        }
        ///安卓返回键监听；
        if (Input.GetKeyDown(KeyCode.Escape) && PageList != null)
        {
            if (PageList[PageList.Count - 1] == 0)
            {
                ExitMenu.Creat();
            }
            else
            {
                ToBack();
            }
        }
    }

    public void TopShow()
    {
        TweenPosition tp = TopBack.gameObject.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.enabled = true;
    }

    public void TopMenuShow()
    {
        TopBack.gameObject.SetActive(true);
    }

    public void TopMenuHide()
    {
        TopBack.gameObject.SetActive(false);
    }

    public void ToBack()
    {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_back);
        // In the tutorial's UIUpGradeEndBack step, pressing Back also advances the tutorial UI.
        if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.UIUpGradeEndBack)
        {
            GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachUI.NextButton();
        }

        // With only the main page left, nothing is popped; Back there opens the settings menu
        // instead.
        if (PageList.Count == 1)
        {
            if (PageList[PageList.Count - 1] == 0)
            {
                TurnSpeedSet.CreatSetMenu();
            }

            return;
        }
        
        // Example: with PageList [0, 4, 6], the top page 6 hides weaponPage, page 4 is shown again
        // with full alpha, and the list becomes [0, 4].
        if (PageList[PageList.Count - 1] == 1)
        {
            MainMenu.gameShop.gameObject.SetActive(false);
        }
        else if (PageList[PageList.Count - 1] == 2)
        {
            // Leaving page 2 straight to the main menu reloads the main scene through
            // BackMainMenu, and further below MainMenu is shown and then hidden again.
            if (PageList[PageList.Count - 2] == 0)
            {
                BackMainMenu();
            }
        }
        else if (PageList[PageList.Count - 1] == 3)
        {
            MainMenu.MadelPanel.SetActive(false);
        }
        else if (PageList[PageList.Count - 1] == 4)
        {
            MainMenu.killPanel.gameObject.SetActive(false);
        }
        else if (PageList[PageList.Count - 1] == 5)
        {
            MainMenu.missionPanel.gameObject.SetActive(false);
        }
        else if (PageList[PageList.Count - 1] == 6)
        {
            weaponPage.gameObject.SetActive(false);
        }
        else if (PageList[PageList.Count - 1] == 7)
        {
            shopPage.gameObject.SetActive(false);
            // Leaving the shop page resumes the game through the PauseManager.
            SingletonSpawningMonoBehaviour<PauseManager>.Instance.Unpause();
        }
        else if (PageList[PageList.Count - 1] == 8)
        {
            weaponUpGrade.gameObject.SetActive(false);
        }

        // Shows again the page now under the top one. Reading index Count - 2 relies on at least
        // two entries, which the Count == 1 return above guarantees.
        if (PageList[PageList.Count - 2] == 0)
        {
            // Page 9 over the main page hands control to the OverMenu clone's nextGame and returns
            // before the pop, so id 9 stays on the stack.
            if (PageList[PageList.Count - 1] == 9)
            {
                OverMenu OMO = GameObject.Find("OverMenu(Clone)").GetComponent<OverMenu>();
                if (OMO != null)
                {
                    OMO.nextGame();
                    return;
                }
            }
            MainMenu.gameObject.SetActive(true);
            if (PageList[PageList.Count - 1] == 5)
            {
                // Leaving mission mode records Main as the last page, so the next Start and
                // setPage open the main menu.
                UIPageData.SetLastPage(UIPageData.Page.Main);
            }
            if (PageList[PageList.Count - 1] == 2)
            {
                MainMenu.gameObject.SetActive(false);
            }
        }
        else if (PageList[PageList.Count - 2] == 1)
        {
            MainMenu.gameShop.gameObject.SetActive(true);
        }
        else if (PageList[PageList.Count - 2] == 2)
        {
            
        }
        else if (PageList[PageList.Count - 2] == 3)
        {
            MainMenu.MadelPanel.SetActive(true);
        }
        else if (PageList[PageList.Count - 2] == 4)
        {
            MainMenu.killPanel.gameObject.SetActive(true);
            MainMenu.killPanel.GetComponent<UIPanel>().alpha = 1.0f;
        }
        else if (PageList[PageList.Count - 2] == 5)
        {
            MainMenu.missionPanel.gameObject.SetActive(true);
            MainMenu.missionPanel.GetComponent<UIPanel>().alpha = 1.0f;
        }
        else if (PageList[PageList.Count - 2] == 6)
        {
            weaponPage.gameObject.SetActive(true);
        }
        else if (PageList[PageList.Count - 2] == 7)
        {
            shopPage.gameObject.SetActive(true);
        }
        else if (PageList[PageList.Count - 2] == 8)
        {
            weaponUpGrade.gameObject.SetActive(true);
        }
        
        // The pop comes last so that both indexes above refer to the stack before removal.
        PageList.RemoveAt(PageList.Count - 1);
    }

    public void ToMadelPage()
    {
        // The activeSelf check keeps a repeated click from pushing the same id twice;
        // ToDiamondPage guards the same way.
        if (!this.MadelPage.activeSelf)
        {
            SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
            shopPage.gameObject.SetActive(false);
            this.MadelPage.SetActive(true);
            weaponPage.gameObject.SetActive(false);
            PageList.Add(3);
        }
    }

    public void ToDiamondPage()
    {
        if (!shopPage.gameObject.activeSelf)
        {
            Analytics.Event("ClickDiamondPage", "ClickDiamondPage");
            SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
            this.MadelPage.SetActive(false);
            shopPage.gameObject.SetActive(true);
            weaponPage.gameObject.SetActive(false);
            PageList.Add(7);            
        }
    }

    /// <summary>
    /// Returns the controller even when the page was already open and nothing was pushed.
    /// </summary>
    public WeaponUpgradeController ToWeaponUpGradePage()
    {
        if (!weaponUpGrade.gameObject.activeSelf)
        {
            SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
            weaponUpGrade.gameObject.SetActive(true);
            PageList.Add(8);
        }

        return weaponUpGrade;
    }

    /// <summary>
    /// Unlike the other To methods, this pushes 1 on every call without checking whether the shop
    /// is already shown.
    /// </summary>
    public GameShop ToGameWeaponShop(GameShop.PageType type)
    {
        MainMenu.gameShop.gameObject.SetActive(true);
        MainMenu.gameShop.SelectType(type);
        PageList.Add(1);
        return MainMenu.gameShop;
    }

    /// <summary>
    /// Resets the stack to [0, 1], loads the GunRoom scene and swaps the UI containers. MainMenu's
    /// EnterShoptest coroutine is started on this component, so it is tied to this object's
    /// lifetime.
    /// </summary>
    public void ToUpDataWeaponPage(UIRecommandView.UIRecommandViewData data)
    {
        this.gameObject.SetActive(true);
        PageList.Clear();
        PageList.Add(0);
        Application.LoadLevel("GunRoom");
        StartCoroutine(MainMenu.EnterShoptest(data));
        PageList.Add(1);
        UIRootContainer.SetActive(false);
        ShopContainer.SetActive(true);
        MainMenu.missionPanel.gameObject.SetActive(false);
        MainMenu.killPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The badge's parent is hidden when the new-achievement count is zero.
    /// </summary>
    public void UpDataMadelLable()
    {
        if (SingletonMonoBehaviour<Main>.Instance.MadelDataManager != null)
        {
            int count = SingletonMonoBehaviour<Main>.Instance.MadelDataManager.GetNewMadelCount();
            AchievementLabel.text = count.ToString();
            if (count == 0)
            {
                AchievementLabel.gameObject.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                AchievementLabel.gameObject.transform.parent.gameObject.SetActive(true);
            }
            MadelCountIsOK = true;
        }
    }

    /// <summary>
    /// Shows a round loading screen first. ToLoadMainScene is invoked by name two seconds later, so
    /// renaming that method breaks the call.
    /// </summary>
    public void BackMainMenu()
    {
        LoadingRoot.Creat(LoadingRoot.PageType.Round);
        Invoke("ToLoadMainScene", 2);
    }

    /// <summary>
    /// Restores the containers, reactivates the stored player camera, destroys the objects found as
    /// UI Root and PlayerCamera, then loads the main scene asynchronously.
    /// </summary>
    public void ToLoadMainScene()
    {
        UIRootContainer.SetActive(true);
        ShopContainer.SetActive(false);
        playerCamera.gameObject.SetActive(true);
        GameObject UIRoot = GameObject.Find("UI Root");
        Destroy(UIRoot);
        UIRoot = GameObject.Find("PlayerCamera");
        Destroy(UIRoot);
        StartCoroutine(LoadMainScene());
    }

    IEnumerator LoadMainScene()
    {
        yield return Application.LoadLevelAsync("Scene");
    }

    public void BuyCoinPage()
    {
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
        BuyPage.initPage(BuyPage.PageType.Coin, 25000);
    }

    public void BuyEnergyPage()
    {
        BuyPage.initPage(BuyPage.PageType.Energy, 25000);
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
    }



    /// <summary>
    /// Frees menu pages. The TeachMenu is kept unless the tutorial has ended, the first game is
    /// over and the second weapon is unlocked, and a full garbage collection follows.
    /// </summary>
    public void DestoryUnUsePage()
    {
        Destroy(MainMenu.missionPanel.gameObject);
        Destroy(MainMenu.killPanel.gameObject);
        if (SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.End && PlayerData.Instance.GetFirstOver()==true && PlayerData.Instance.GetSecondWeaponLocked()==false)
        {
            Destroy(TeachMenu.gameObject);
        }
        Destroy(MainMenu.gameObject);
        System.GC.Collect();
    }

    /// <summary>
    /// Reopens the page saved in UIPageData and pushes its id: 5, 4 and 6 through MainMenu.topMenu,
    /// and 1 directly. The null-conditional adds skip the push when the list was never created.
    /// </summary>
    public void setPage()
    {
        Debug.Log("TopMenu GetLastPage = " + UIPageData.GetLastPage().ToString());
        if (UIPageData.GetLastPage() == UIPageData.Page.Mission)
        {
            MainMenu.gameObject.SetActive(false);
            MainMenu.missionPanel.gameObject.SetActive(true);
            MainMenu.topMenu.PageList?.Add(5);
        }
        else if (UIPageData.GetLastPage() == UIPageData.Page.Kill)
        {
            MainMenu.gameObject.SetActive(false);
            MainMenu.killPanel.gameObject.SetActive(true);
            MainMenu.topMenu.PageList?.Add(4);
        }
        else if (UIPageData.GetLastPage() == UIPageData.Page.WeaponUpData)
        {
            MainMenu.gameObject.SetActive(false);
            MainMenu.gameShop.gameObject.SetActive(true);
            PageList?.Add(1);
        }
        else if (UIPageData.GetLastPage() == UIPageData.Page.WeaponGirlPage)
        {
            MainMenu.gameObject.SetActive(false);
            weaponPage.gameObject.SetActive(true);
            MainMenu.topMenu.PageList?.Add(6);
        }
    }

    public void checkTeach()
    {
        // Outside the real game the daily gift check is skipped.
        if(!UmengGame.IsRealGame())
        {
            return;
        }
        DayPage.CheckDayGift();
    }
}
