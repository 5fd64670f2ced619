/*
 * Drives the end-of-mission screen. Init runs once with the result. On success it sends analytics,
 * counts the stars, fills the star views and star gifts, unlocks regions, credits the coin total
 * and adds kill-mission score. On failure it shows the reason and schedules the tool page and the
 * interstitial check. While the success panel is active, Update uses accumulated time to count the
 * coin label up, reveal the big stars and then show the buttons. replayGame and nextGame grant XP
 * once, guarded by step, before leaving the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OverMenu : MonoBehaviour {

	public GameObject SuccessMenu;
	
	public GameObject FailedMenu;
	
	public UILabel MissionNameLabel;
	
	public UILabel MissionNameLabelFail;
	
	public UILabel ReasonWord;
	

	public UILabel TotalCoin;
	
	public UILabel Coin1;
	public UILabel Coin2;
	public UILabel Coin3;

	public List<GameObject> BigStars = new List<GameObject>();
	
	public List<MissionStarView> starViews = new List<MissionStarView>();
	
	/// <summary>
	/// One slot per star. In this class, only index 2 has ShowGift called on it, from Update.
	/// </summary>
	public OverStarGift[] starGift = new OverStarGift[3];

	public TeachSoundManager Sound;
	
	public GameObject SuccessButton1;
	
	public GameObject SuccessButton2;
	
	public EnterGame enterGame;
	/// <summary>
	/// Set to 1 by replayGame and to 0 by nextGame when AddXP returns true and that method returns
	/// early.
	/// </summary>
	public int selectID=0;

    public UISprite coinMark;
    public RegionOverPage overPage;
	
	//总共获得的金币(包括爆头奖励等）
	private int coinTotal = 0;
	
	//星星个数
	private int starCount = 0;
	
	/// <summary>
	/// Seconds accumulated only while the success panel is active.
	/// </summary>
	private float realTime = 0f;
	/// <summary>
	/// Progress marker: 0 before the count-up sound, 1 while counting, 2 when the count is done, 3
	/// once the buttons are shown, and 100 once XP has been granted by replayGame or nextGame.
	/// </summary>
	private int step = 0;
	/// <summary>
	/// Number of big-star checkpoints passed so far, from 0 to 3.
	/// </summary>
	private int starStep = 0;

    private MissionResults mResult;

    private bool isDiamond = false;

    /// <summary>
    /// Sum of the counts of every star gift whose type is XP, added whether or not that star was
    /// earned. It is added to the mission XP reward when the player leaves the screen.
    /// </summary>
    private int giftXP = 0;

	/// <summary>
	/// Expects stars and oldStars to have at least three entries each, and stars to have at least
	/// MissionStarCount entries.
	/// </summary>
	public void Init(MissionData missionData, MissionResults result,List<bool>  stars,  bool[] oldStars)
	{
        result.isDiamond = false;
		if(result.isDiamond)
        {
            isDiamond = true;
            coinMark.spriteName = "GiftGet5";
            result.isDiamond = false;
        }
        mResult = result;
        Umeng.Analytics.PageEnd("游戏界面");
		if(result.Success){
			
			Umeng.Analytics.Event("Page","OverSuccessPage");
			
			Umeng.GA.FinishLevel(SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.DisplayName);

            Umeng.Analytics.PageBegin("结束胜利");

           if (UIPageData.GetLastPage() != UIPageData.Page.Kill)
           {
               Umeng.Analytics.Event("MissionResult", "Success_Mission" + SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.DisplayName	+SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.Mode);
           }
           else
           {
               Umeng.Analytics.Event("MissionResult", "Success_Kill" + SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.DisplayName +SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.Mode);
           }
			
			// Counts earned stars up to the configured MissionStarCount. For example, stars {true,
			// false, true} gives starCount 2, which Update uses to pick which big stars to light.
			int count = 0;
			
			for( int i = 0; i < SingletonMonoBehaviour<ConfigDataManager>.Instance.PlayerConstants.MissionStarCount; i++ ){
				
				if(stars[i] == true){
					
					count ++;
					
				}
				
			}
			
			starCount = count;
			
			Umeng.Analytics.Event("MissionStars",string.Empty + SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.DisplayName	+SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.Mode + ":" +starCount);
			
			starViews[0].Init(missionData.Star1Type,missionData.Star1Value,stars[0]);
			
			starViews[1].Init(missionData.Star2Type,missionData.Star2Value,stars[1]);
			
			starViews[2].Init(missionData.Star3Type,missionData.Star3Value,stars[2]);
			
			// oldStars holds whether each star was earned before this run. OverStarGift.Init pays
			// a reward only when the star is earned now and was not earned before.
			starGift[0].Init(missionData.Star1GiftType,missionData.Star1GiftCount,stars[0],oldStars[0]);
			starGift[1].Init(missionData.Star2GiftType,missionData.Star2GiftCount,stars[1],oldStars[1]);
			starGift[2].Init(missionData.Star3GiftType,missionData.Star3GiftCount,stars[2],oldStars[2]);

            if (missionData.Star1GiftType == MissionData.eStarGiftType.XP)
            {
                giftXP += missionData.Star1GiftCount;
            }
            if (missionData.Star2GiftType == MissionData.eStarGiftType.XP)
            {
                giftXP += missionData.Star2GiftCount;
            }
            if (missionData.Star3GiftType == MissionData.eStarGiftType.XP)
            {
                giftXP += missionData.Star3GiftCount;
            }
			
			MissionNameLabel.text = missionData.DisplayName;
			
			SuccessMenu.SetActive(true);
			
			// Schedules playSuccessSound through Invoke with no delay instead of calling it
			// inline.
			Invoke("playSuccessSound",0);
			
			// For one named mission, while the second weapon is still locked, this unlocks it and
			// turns on the weapon-teaching flag.
			if(missionData.Name == "mis_tencent2" && SingletonMonoBehaviour<Main>.Instance.PlayerData.GetSecondWeaponLocked()){
				
				SingletonMonoBehaviour<Main>.Instance.PlayerData.SetTeachWeapon(true);
				
				SingletonMonoBehaviour<Main>.Instance.PlayerData.SetSecondWeaponLocked(false);
				
			}
			
			//检查解锁新区域
			if(missionData.Category == MissionData.eCategory.Main){
				
				// Finishing the mission at index i of UnlockRegion passes i+1 to SetRegionsOver
				// and sends the menu back to the main page. For the last entry it also resets the
				// last region ID to 0. For example, with three entries, a match at index 2 stores
				// 3 and resets the ID.
				for(int i=0;i<overPage.UnlockRegion.Count;i++){
					
					if(missionData.Name == overPage.UnlockRegion[i]){
						
						SingletonMonoBehaviour<Main>.Instance.PlayerData.SetRegionsOver(i+1);
						
						UIPageData.SetLastPage(UIPageData.Page.Main);
						
						if(i == overPage.UnlockRegion.Count-1){
							
							SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastRegionID(0);
							
						}
						
					}
					
				}
				
			}
			
			// Unless GetTeachHard is true, this stores the mission one past TopMenu.thisLevel as
			// the last mission.
			if(!PlayerData.Instance.GetTeachHard()){
				
				SingletonMonoBehaviour<Main>.Instance.PlayerData.SetLastMissionID(TopMenu.thisLevel+1);
				
			}
			
			//金币结算
			
			int coinSuccess = missionData.RewardCurrency;
			
			// Each headshot kill and each multiple kill is worth 20 coins. For example, reward 100
			// with 3 headshots and 2 multi-kills gives 100 + 60 + 40 = 200, and that doubles to
			// 400 when GetVIP is non-zero. The three breakdown labels show the undoubled parts.
			int coin2 =  result.GetHeadShotEnemyKills()*20;
			
			int coin3 = result.GetMultipelKills()*20;
			
			coinTotal = coinSuccess + coin2 + coin3;

            if (PlayerData.Instance.GetVIP() != 0)
			{
				
				coinTotal = coinTotal * 2;
				
			}
			
			Coin1.text = string.Empty + coinSuccess;
			
			Coin2.text = string.Empty + coin2;
			
			Coin3.text = string.Empty + coin3;
			
			if(isDiamond)
			{
                int diamondNum = coinTotal;
				SingletonMonoBehaviour<Main>.Instance.PlayerData.AddCurrency(Enums.eCurrency.Hard, diamondNum, PlayerData.eCurrencyFrom.MissionComplete,null);
				
			} else
			{
				SingletonMonoBehaviour<Main>.Instance.PlayerData.AddCurrency(Enums.eCurrency.Soft, coinTotal, PlayerData.eCurrencyFrom.MissionComplete,null);
				
			}
			
			if (missionData.Category == MissionData.eCategory.Kill)
			{
				// Kill missions also add a score of coinTotal plus (region index + 2) × cycle
				// count × 10. For example, region index 1, cycle 3 and coinTotal 200 give 200 + 90
				// = 290.
				uint rate = (uint)(( SingletonMonoBehaviour<Main>.Instance.MissionManager.GetRegionIndex(missionData.RegionName) + 2) * PlayerData.Instance.GetKillMissionCycleNum(missionData.RegionName) * 10);
				uint score = (uint)coinTotal + rate;
				SingletonMonoBehaviour<Main>.Instance.PlayerData.AddKillTotalScore(score);
				
			}
			
		} else
		{
			
			Umeng.Analytics.Event("Page","OverFailPage");

            // Level-failure tracking is sent only when the last page is not the kill page and the
            // mode is Easy.
            if (UIPageData.GetLastPage() != UIPageData.Page.Kill && SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.Mode == MissionData.eMode.Easy)
            {
				Umeng.GA.FailLevel(SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.DisplayName);
			}

            Umeng.Analytics.PageBegin("结束失败");
           
           if (UIPageData.GetLastPage() != UIPageData.Page.Kill)
           {
               Umeng.Analytics.Event("MissionResult", "Fail_Mission" + SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.DisplayName + SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.Mode);
           }
           else
           {
               Umeng.Analytics.Event("MissionResult", "Fail_Kill" +  SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.DisplayName+SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.Mode);
           }

            SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.Mission_Failed);
			
			MissionNameLabelFail.text = missionData.DisplayName;
			
			FailedMenu.SetActive(true);
			
			// A fail reason outside these five leaves ReasonWord with the text it already had.
			if(result.FailReason == MissionResults.ReasonType.Timeout){
				
				ReasonWord.text = Localization.Get("失败原因：游戏时间到");
				
			} else if(result.FailReason == MissionResults.ReasonType.PlayerDie){
				
				ReasonWord.text = Localization.Get("失败原因：玩家死亡");
				
			} else if(result.FailReason == MissionResults.ReasonType.HostageDie){
				
				ReasonWord.text = Localization.Get("失败原因：人质死亡");
				
			} else if(result.FailReason == MissionResults.ReasonType.FriendDie){
				
				ReasonWord.text = Localization.Get("失败原因：友军死亡");
				
			} else if(result.FailReason == MissionResults.ReasonType.PeopleDie){
				
				ReasonWord.text = Localization.Get("失败原因：平民死亡");
				
			}
			
			// The tool page opens at 0.8 s, after the interstitial check scheduled for 0.5 s.
			Invoke("ToToolFail",0.8f);
			
			Invoke("ShowFullScreen",0.5f);
		}
		
	}
	
	/// <summary>
	/// All logic runs only while the success panel is active, so after a failure realTime stays at
	/// 0 and nothing animates.
	/// </summary>
	private void Update ()
	{
		
		if(SuccessMenu.activeSelf){
			
			realTime += Time.deltaTime;
			
			// Between 0.5 s and 2 s the label counts linearly from 0 up to coinTotal. For example,
			// with coinTotal 300 at realTime 1.25 it shows 0.75 × 300 / 1.5 = 150. The step check
			// makes the counting sound start only once.
			if(realTime > 0.5f && realTime <= 2){
				
				TotalCoin.text = string.Empty + (int)((realTime-0.5f)*coinTotal/1.5f);
				
				if(step == 0){
					
					Sound.playSound("EventNum");
					
					step = 1;
				}
				
			} else if (realTime > 2){
				
				// Past 2 s the label shows the exact total, and the end sound plays once as step
				// moves from 1 to 2.
				TotalCoin.text = string.Empty + coinTotal;
				
				if(step == 1){
					
					Sound.playSound("EventNumEnd");
					
					step = 2;
					
				}
				
			} 
			
			// Past 2.1 s with the count finished, this shows both buttons, schedules the
			// interstitial check and opens the third star's reward popup. Setting step to 3 stops
			// it from repeating.
			if(realTime > 2.1f && step == 2){
				
				SuccessButton1.SetActive(true);
				
				SuccessButton2.SetActive(true);

                Invoke("ShowFullScreen", 0.5f);

				starGift[2].ShowGift();
				
				AppStoreBusiness.CreatStar();
				
				step = 3;
			}
			
			// starStep advances 0→1→2→3 at 1, 1.4 and 1.8 s, and the else-if chain lets only one
			// checkpoint pass per frame. The BigStars index that lights is offset by starCount, so
			// the last earned star always lights at 1.8 s. For example, starCount 2 lights index 0
			// at 1.4 s and index 1 at 1.8 s.
			if(realTime > 1 && starStep == 0)
			{
				starStep = 1;
				
				if(starCount == 3){
					
					BigStars[0].SetActive(true);
				}
				
			} else if(realTime > 1.4f && starStep == 1)
			{
				starStep = 2;
				
				if(starCount == 3){
					
					BigStars[1].SetActive(true);
				} 
				if(starCount == 2){
					
					BigStars[0].SetActive(true);
					
				}
				
			} else if(realTime > 1.8f && starStep == 2)
			{
				starStep = 3;
				
				
				if(starCount == 3){
					
					BigStars[2].SetActive(true);
				}
				
				if(starCount == 2){
					
					BigStars[1].SetActive(true);
				}
				
				if(starCount == 1){
					
					BigStars[0].SetActive(true);
				}
			}
			
		}
		
	}

	//升级按钮
	public void ToUpData()
	{
		
		// While the tutorial is in the UIUpGrade state, this moves it to UIUpGrideBegin and
		// advances the TeachMenu tutorial UI before opening the weapon shop. That path needs a
		// scene object named TeachMenu.
		if(SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.UIUpGrade){
			
			SingletonMonoBehaviour<Main>.Instance.TeachManager.State = TeachManager.TeachState.UIUpGrideBegin;
			
			GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachUI.NextButton();
			
		}
		
		SingletonMonoBehaviour<Main>.Instance.TopMenu.ToGameWeaponShop(GameShop.PageType.Weapon);
		
	}

    //去补给工具
    public void ToTools()
    {
        BuyDiamondPage.Creat(BuyDiamondPage.PageType.RPK);
    }
	//失败工具
	public void ToToolFail()
	{
		
		VideoToolPage.Creat();
		
	}
	
	//播放星星声音
	public void StarSound()
	{
		
		Sound.playSoundNoStop("EventStar");
		
	}
	
	//重玩一遍
	public void replayGame()
	{
		PageEnd();
		
		Umeng.Analytics.Event("ClickAgain", "ClickAgain"+ SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.DisplayName	+SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.Mode);
		
		// Energy is only checked here, as EnterGame.ReplayGame charges it; when there is not enough,
		// nothing else happens.
		int cost = SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.EnergyCost;
		if(EnergyManage.GetEnergy() < cost && !EnergyManage.ReduceEnergy(cost)){
			return;
		}
		
		// The first press sets step to 100 and grants mission XP plus giftXP. If AddXP returns
		// true, the method stops with selectID 1, and a later press goes straight to ReplayGame.
		// Because nextGame uses the same guard, XP is granted once whichever button is pressed
		// first.
		if(step != 100){
			step = 100;
            if (SingletonMonoBehaviour<Main>.Instance.PlayerData.AddXP(mResult.GetXPReward() + (uint)giftXP))
            {
				selectID = 1;
				
				return;
			}
		}
		
		enterGame.ReplayGame();

        
	}
	
	//进行下一关
	public void nextGame()
	{
		// When the tutorial is in the UIToWeapon state, this advances it first; that path needs a
		// TeachMenu object in the scene.
		if(SingletonMonoBehaviour<Main>.Instance.TeachManager.State == TeachManager.TeachState.UIToWeapon){
			
			GameObject.Find("TeachMenu").GetComponent<TeachMenu>().teachUI.NextButton();
			
		}
		
		PageEnd();
		
		// Uses the same step-100 guard as replayGame. When AddXP returns true, it returns with
		// selectID 0 instead of ending the game.
		if(step != 100){
			step = 100;
            if (SingletonMonoBehaviour<Main>.Instance.PlayerData.AddXP(mResult.GetXPReward() + (uint)giftXP))
            {

                selectID=0;
				
				return;
			}
		}
        
		
		EnterGame.ToEndGame();
	}
	
	/// <summary>
	/// Closes the analytics page that Init opened for the same outcome.
	/// </summary>
	private void PageEnd()
	{
		if(mResult.Success){
			Umeng.Analytics.PageEnd("结束胜利");
		} else {
			Umeng.Analytics.PageEnd("结束失败");
			
		}
	}
	
	private System.Collections.IEnumerator toEndGame(){
		
		yield return new WaitForSeconds(0.2f);
		
		EnterGame.ToEndGame();
		
	}
	
	//播放任务成功音效
	public void playSuccessSound()
	{
        SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.Mission_Success);
		
	}

    
	//检测是否第一次成功结束,触发升级引导
	private void CheckUpGradeTeach(){
		
		if(!PlayerData.Instance.GetFirstOver()){
			
			GameObject obj = GameObject.Find("TopMenu");
			
			if(obj){
				
				TeachMenu tmenu = obj.GetComponent<TopMenu>().TeachMenu;
				
				tmenu.gameObject.SetActive(true);
				
				tmenu.teachTalkPane.gameObject.SetActive(true);
				
				tmenu.teachUI.tarObj = SuccessButton2;
				PlayerData.Instance.SetFirstOver(true);
				
				SingletonMonoBehaviour<Main>.Instance.TeachManager.State = TeachManager.TeachState.UIUpGradeGirl;
				
			}	
			
		}
		
	}
	
	//检测是否可以武器升级引导
	private void CheckWeaponTeach(){
		
		GameObject obj = GameObject.Find("TopMenu");
		
		if(obj){
		
			TeachMenu tmenu = obj.GetComponent<TopMenu>().TeachMenu;
			
			tmenu.teachUI.isNoStart = true;
			
			tmenu.gameObject.SetActive(true);
			
			tmenu.teachUI.gameObject.SetActive(true);
				
			tmenu.teachUI.SelectUpGrade.SetActive(true);
			
			tmenu.teachUI.SelectUpGrade.transform.position = SuccessButton1.transform.position;
			
			SingletonMonoBehaviour<Main>.Instance.TeachManager.State = TeachManager.TeachState.UIToWeapon;
			
		}
		
	}

	/// <summary>
	/// Turns on the interstitial flag only when the remote config parameter FullScreen equals "1".
	/// Both outcomes reach this through Invoke, 0.5 s after it is scheduled.
	/// </summary>
	private void ShowFullScreen()
    {
        if(UmengGame.GetConfigParamForKey("FullScreen") == "1"){
            SingletonMonoBehaviour<BusinessApi>.Instance.showInterstitial = true;
        }
		
	}
}
