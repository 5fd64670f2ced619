/*
 * Shows one star's reward slot on the result screen and pays out that reward. Init stores its
 * arguments and sets the icon and name by gift type. It pays the reward only when the star is
 * earned now (isGet) and was not earned before (hasGet). It then styles the slot: red fail text
 * when the star is not earned, and a marked, dimmed pane when the reward was already claimed.
 * ShowGift later uses the stored values to open the popup for a newly earned reward.
 */
using UnityEngine;

public class OverStarGift : MonoBehaviour {
	
	public UISprite giftMark;
	
	public UILabel giftName;
	
	public UILabel giftCount;
	
	public UILabel giftGetWord;
	
	public UISprite giftPane;
	
	public UISprite giftGetMark;
	
	public UISprite giftFailMark;
	
	private MissionData.eStarGiftType _giftType;
	private int _count;
	private bool _isGet;
	private bool _hasGet;
	
	/// <summary>
	/// XP gifts are not paid here. Grenade, Health and RPG gifts each add count units of a
	/// different tool type, and all three share one localized name.
	/// </summary>
	public void Init(MissionData.eStarGiftType giftType, int count, bool isGet, bool hasGet)
	{
		_giftType = giftType;
		_count = count;
		_isGet = isGet;
		_hasGet = hasGet;
		
		if(giftType == MissionData.eStarGiftType.Coin){
			
			giftMark.spriteName = "GiftGet6";
			
			giftName.text =Localization.Get("金币奖励");
			
			if(isGet && !hasGet){
				
				PlayerData.Instance.AddCurrency(Enums.eCurrency.Soft,count,PlayerData.eCurrencyFrom.Gifting,null);
				
			}
			
		} else if(giftType == MissionData.eStarGiftType.Diamond){
			
			giftMark.spriteName = "GiftGet5";
			
			giftName.text =Localization.Get("钻石奖励");
			
			if(isGet && !hasGet){
				
				PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard,count,PlayerData.eCurrencyFrom.Gifting,null);
				
				Umeng.GA.Bonus(count,Umeng.GA.BonusSource.玩家赠送);
				
			}
			
		} else if(giftType == MissionData.eStarGiftType.Energy){
			
			giftMark.spriteName = "GiftGet4";
			
			giftName.text =Localization.Get("体力奖励");
			
			if(isGet && !hasGet){
				
				EnergyManage.AddEnergy(count);

			}
			
		} else if(giftType == MissionData.eStarGiftType.Grenade){
			
			giftMark.spriteName = "GiftGet1";
			
			giftName.text =Localization.Get("道具奖励");
			
			if(isGet && !hasGet){
				
				//增加道具
				PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolTelephoto,count);
				
			}	

			
		} else if(giftType == MissionData.eStarGiftType.Health){
			
			giftMark.spriteName = "GiftGet3";
			
			giftName.text =Localization.Get("道具奖励");
			
			if(isGet && !hasGet){
				
				PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolSlow,count);
				
			}
			
		} else if(giftType == MissionData.eStarGiftType.RPG){
			
			giftMark.spriteName = "GiftGet2";
			
			giftName.text =Localization.Get("道具奖励");
			
			if(isGet && !hasGet){
				
				PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolBullet,count);
				
			}
			
		} else if(giftType == MissionData.eStarGiftType.XP){
			
			giftMark.spriteName = "GiftGet7";
			
			giftName.text =Localization.Get("经验奖励");			
			
		}
		
		giftCount.text = string.Empty + count;
		
		if(isGet){
			
			giftGetWord.text =  Localization.Get("达成");
			
			giftGetWord.color = Color.white;
			
		} else {
			
			giftGetWord.text = Localization.Get("失败");
			
			giftGetWord.color = Color.red;
			
			giftFailMark.gameObject.SetActive(true);
			
			
		}
		
		// hasGet wins over the fail state: it hides the fail mark set above and halves the alpha
		// of the icon, name and count. For example, isGet false with hasGet true shows the red
		// fail text but no fail mark.
		if(hasGet){
			
			giftGetMark.gameObject.SetActive(true);
			
			giftPane.spriteName = "giftPane";
			
			giftFailMark.gameObject.SetActive(false);
			
			giftMark.alpha = 0.5f;
			
			giftName.alpha = 0.5f;
			
			giftCount.alpha = 0.5f;
			
		} else {
			
			giftPane.spriteName = "giftPane1";
			
		}
		
	}

	/// <summary>
	/// Opens the popup only under the same condition that Init uses to pay the reward.
	/// </summary>
	public void ShowGift()
	{
        if (_isGet && !_hasGet)
        {
            OverGiftShow.Creat(_giftType, _count);
        }
	}


}
