/*
 * Builds and runs the in-game shop dialog. initPage instantiates the page under the UI root,
 * activates the section for the requested type, pauses the game for tool offers and prices coin
 * bundles. Start then fills in the fixed energy and tool prices and begins page analytics under
 * the name initPage chose. The coin, energy and tool bag buttons spend diamonds held by
 * PlayerData, or open another dialog when the balance is short; the single-tool button starts a
 * store purchase instead. CancelButton unpauses, ends page analytics and destroys the dialog.
 */
using UnityEngine;

public class BuyPage : MonoBehaviour {


	public enum PageType
	{
		Coin,
		NotEnoughCoin,
		Energy,
		NotEnoughEnergy,
		ToolB,
		ToolFail,
		ToolTel,
		ToolSlow,
		ToolBullet,
		BuySuccess,
		WeaponBuy
	}

	
	public UISprite BuyCoin;
	public UISprite BuyEnergy;
	public UISprite BuyTool;
	public UISprite BuyToolUnit;
	public UISprite BuySuccess;

	public UILabel CoinDiamond;
	public UILabel CoinCoin;
	public UILabel CoinWord;
	public UILabel CoinNotEnoughWord;

	public UILabel ToolText;
	public UILabel ToolDiamond;
	public UILabel Tool1Count;
	public UILabel Tool2Count;
	public UILabel Tool3Count;


	public UISprite ToolUnitMark;
	public UILabel ToolUnitText;
	public UILabel ToolUnitCount;


	public UILabel EnergyDiamond;
	public UILabel EnergyEnergy;
	public UILabel EnergyWord;
	public UILabel EnergyNotEnoughWord;

	public WeaponBuy weaponBuyPage;
	public GameObject notEnoughCoin;
	
	private int m_CoinTotalTime;
	
	private int m_CoinDiamond;
	private int m_CoinCoin;

	private int m_EnergyDiamond;
	private int m_EnergyEnergy;

	private int m_ToolDiamond;
	private int m_Tool1Count;
	private int m_Tool2Count;
	private int m_Tool3Count;


	private int m_ToolUnitDiamond;
	private int m_ToolUnitCount;
	
	private PlayerData playerData;

	private bool isSelect = false;

	public PageType ptype;

	/// <summary>
	/// coinNumber only matters for the two coin types, where it sets the smallest bundle to offer.
	/// </summary>
	public static void initPage (PageType type ,int coinNumber = 25000){
	
		GameObject buyPagePrefab = (GameObject)Main.Instance.ResourceManager.LoadAsset(
			"Prefabs/Menus/BuyPage",typeof(GameObject)) ;
		
		GameObject page = NGUITools.AddChild(Main.Instance.UIRoot.gameObject, buyPagePrefab);
		BuyPage buyPage = page.GetComponent<BuyPage>();
		
		if(type == PageType.Coin){
			buyPage.BuyCoin.gameObject.SetActive(true);
			buyPage.pageName = "购买金币界面";
		}else if(type == PageType.NotEnoughCoin){
			buyPage.notEnoughCoin.SetActive(true);
			buyPage.pageName = "购买金币不足界面";
		}else if(type == PageType.Energy){
			
			buyPage.EnergyWord.gameObject.SetActive(true);
			buyPage.BuyEnergy.gameObject.SetActive(true);
			buyPage.pageName = "购买体力界面";
		}else if(type == PageType.NotEnoughEnergy){
			buyPage.EnergyNotEnoughWord.gameObject.SetActive(true);
			
			buyPage.BuyEnergy.gameObject.SetActive(true);
			buyPage.pageName = "购买体力不足界面";
		}else if(type == PageType.ToolB){
			
			// Tool offers pause the game; BuyToolUnitButton and CancelButton unpause it again.
			PauseManager.Instance.Pause();
			buyPage.BuyTool.gameObject.SetActive(true);
			buyPage.pageName = "购买道具界面";
		}else if(type == PageType.ToolFail){
			
			buyPage.BuyTool.gameObject.SetActive(true);
			buyPage.ToolText.text = Localization.Get("任务失败了？购买些道具再试试");
			buyPage.pageName = "购买道具失败界面";
		}else if(type == PageType.ToolTel){
			
			PauseManager.Instance.Pause();
			buyPage.BuyToolUnit.gameObject.SetActive(true);
			
			buyPage.ToolUnitMark.spriteName = "GiftGet1";
			buyPage.pageName = "购买道具瞄准镜界面";
		}else if(type == PageType.ToolSlow){
			
			PauseManager.Instance.Pause();
			buyPage.BuyToolUnit.gameObject.SetActive(true);
			
			buyPage.ToolUnitMark.spriteName = "GiftGet3";
			buyPage.pageName = "购买道具功能饮料界面";
		}else if(type == PageType.ToolBullet){
			
			PauseManager.Instance.Pause();
			buyPage.BuyToolUnit.gameObject.SetActive(true);
			
			buyPage.ToolUnitMark.spriteName = "GiftGet2";
			buyPage.pageName = "购买道具穿甲弹界面";
		}else if(type == PageType.BuySuccess){
			buyPage.BuySuccess.gameObject.SetActive(true);
			buyPage.pageName = "钻石购买成功界面";
		}
		
		
		
		
		buyPage.ptype = type;
		// Diamonds step up by 100 until they buy at least coinNumber coins at 2.5 coins each. For
		// the default 25000, count stops at 10000, giving 25000 coins. For 130, it stops at 100,
		// giving 250 coins. For 0 or less, the loop never runs and both are 0.
		if(type == PageType.Coin || type == PageType.NotEnoughCoin){
			float rate = 2.5f;
			int count = 0;
			while(count * rate < coinNumber){
				count += 100;
			}
			buyPage.m_CoinDiamond = count;
			buyPage.m_CoinCoin = (int)(count*rate);
			buyPage.CoinDiamond.text = "" + count ;
			buyPage.CoinCoin.text =  "" + buyPage.m_CoinCoin;
		}
	}

	/// <summary>
	/// Start runs after initPage has returned, so the coin values set there are already in place
	/// when the labels below are filled.
	/// </summary>
	void Start()
	{
		m_CoinTotalTime = 10;
		
		m_EnergyDiamond = 100;
		m_EnergyEnergy = 120;
		
		
		m_ToolDiamond = 800;
		m_Tool1Count = 5;
		m_Tool2Count = 5;
		m_Tool3Count = 5;
		
		
		m_ToolUnitDiamond = 300;
		m_ToolUnitCount = 5;
		
		CoinDiamond.text = "" + m_CoinDiamond ;
		CoinCoin.text = "" + m_CoinCoin ;
		
		EnergyDiamond.text = "" + m_EnergyDiamond ;
		EnergyEnergy.text = "" + m_EnergyEnergy;
		
		ToolDiamond.text = "" + m_ToolDiamond;
		Tool1Count.text = "X" +   m_Tool1Count;
		Tool2Count.text = "X" +  m_Tool2Count;
		Tool3Count.text = "X" +  m_Tool3Count;
		
		ToolUnitCount.text = "X" + m_ToolUnitCount;
		
		// The currency checks and deductions in the buttons below all go through this reference,
		// so they need Start to have run first.
		playerData = Main.Instance.PlayerData;
		
		Umeng.Analytics.PageBegin(pageName);
	}
	/// <summary>
	/// Default name, replaced by initPage for every listed type except WeaponBuy before Start logs
	/// it.
	/// </summary>
	string pageName = "购买界面";


	public void BuyCoinButton()
	{
		// isSelect makes the YES event fire at most once per page, and blocks a later NO event
		// from CancelButton.
		if(!isSelect){
			isSelect = true;
			Umeng.Analytics.Event("NotEnoughCoin", "YES");
		}
		
		
		// When diamonds are short, a diamond dialog replaces this page. Otherwise the page stays
		// open after buying, so the bundle can be bought again.
		if(playerData.GetCurrency(Enums.eCurrency.Hard) < m_CoinDiamond )
		{
            BuyDiamondPage.Creat(BuyDiamondPage.PageType.Buy29);
			Destroy(gameObject);
			return;
		}
		
		
		playerData.AddCurrency(Enums.eCurrency.Hard, -m_CoinDiamond ,PlayerData.eCurrencyFrom.Count);
		playerData.AddCurrency(Enums.eCurrency.Soft, m_CoinCoin,PlayerData.eCurrencyFrom.Count);
		
		GetWordEffect.Creat(string.Format(Localization.Get("获得金币{0}"),m_CoinCoin));
		Umeng.GA.Buy("Coin", m_CoinCoin,m_CoinDiamond);
		Umeng.Analytics.Event("UseDiamond", "Coin");
		
	}
	
	public void BuyEnergyButton()
	{
		if(!isSelect){
			isSelect = true;
			Umeng.Analytics.Event("NotEnoughEnergy", "YES");
		}
		
		if(playerData.GetCurrency(Enums.eCurrency.Hard) < m_EnergyDiamond )
		{
			BuyDiamondPage.Creat(BuyDiamondPage.PageType.Buy29);
			Destroy(gameObject);
			return;
		}
		
		
		// VIP players get 180 energy instead of the default 120 for the same 100 diamonds.
		if(PlayerData.Instance.GetVIP() != 0 )
		{
			m_EnergyEnergy = 180;
			GetWordEffect.Creat(string.Format(Localization.Get("获得VIP体力{0}"), m_EnergyEnergy));
			
		}
		else
		{
			GetWordEffect.Creat(string.Format(Localization.Get("获得体力{0}"), m_EnergyEnergy));
		}
		
		playerData.AddCurrency(Enums.eCurrency.Hard, -m_EnergyDiamond ,PlayerData.eCurrencyFrom.Count);
		
		EnergyManage.AddEnergy( m_EnergyEnergy);
		Umeng.GA.Buy("Energy", m_EnergyEnergy,m_EnergyDiamond);
		Umeng.Analytics.Event("UseDiamond", "Energy");
	}
	public void BuyToolButton()
	{
		// Unlike the coin and energy buttons, a short balance here shows the not-enough box under
		// the UI root rather than a diamond dialog.
		if(playerData.GetCurrency(Enums.eCurrency.Hard) < m_ToolDiamond )
		{
			NotEnoughHC.ShowBox(this.gameObject.transform.root.gameObject);
			Destroy(gameObject);
			
			return;
		}
		
		playerData.AddCurrency(Enums.eCurrency.Hard, -m_ToolDiamond ,PlayerData.eCurrencyFrom.Count);
		
		// The 800-diamond bag adds 5 of each of the three tools; the message shows only the first
		// count, which matches the other two.
		playerData.AddToolCurrency(Enums.eTool.ToolBullet,m_Tool1Count);
		playerData.AddToolCurrency(Enums.eTool.ToolSlow, m_Tool2Count);
		playerData.AddToolCurrency(Enums.eTool.ToolTelephoto, m_Tool3Count);
		GetWordEffect.Creat(string.Format(Localization.Get("获得每个道具+{0}"), m_Tool1Count));
		
		Umeng.GA.Buy("ToolBag", m_Tool1Count,m_ToolDiamond);
		Umeng.Analytics.Event("UseDiamond", "ToolBag");
	}
	public void BuyToolUnitButton()
	{
		// No diamonds are spent here; each single-tool page maps to its own store product, and any
		// other page type buys nothing.
		if(ptype == PageType.ToolTel){
			BusinessApi.Instance.PurchaseProduct(BusinessApi.Instance.pid_zhencha);
		}else if(ptype == PageType.ToolSlow){
			BusinessApi.Instance.PurchaseProduct(BusinessApi.Instance.pid_yiliao);
		}else if(ptype == PageType.ToolBullet){
			BusinessApi.Instance.PurchaseProduct(BusinessApi.Instance.pid_huojiantong);
		}
		
		SingletonSpawningMonoBehaviour<PauseManager>.Instance.Unpause();
		Destroy(this.gameObject);
	}
	public void CancelButton()
	{
		// The NO event is sent only for energy pages, and only if no buy button was pressed first.
		if(!isSelect&&ptype!=PageType.BuySuccess){
			isSelect = true;
			
			if(ptype == PageType.Energy ||
			   ptype == PageType.NotEnoughEnergy){
				Umeng.Analytics.Event("NotEnoughEnergy", "NO");
			}
		}
		
		SingletonSpawningMonoBehaviour<PauseManager>.Instance.Unpause();
		Umeng.Analytics.PageEnd(pageName);
		// The success page plays the back sound; every other page plays the normal click.
		if(ptype!=PageType.BuySuccess){
			SoundManager.PlaySFX(DHSound.Instance.button_click_normal);
		}else{
			SoundManager.PlaySFX(DHSound.Instance.button_click_back);
		}
		// Clears any reward message still on screen before the page goes away.
		GetWordEffect.DestoryGetWord();
		Destroy(gameObject);
	}
	
}
