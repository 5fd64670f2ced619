/*
 * Shows a popup for one star reward. The static Creat loads the gift-menu prefab under the UI
 * root, takes the OverGiftShow that its GetGiftMenu holds, activates it and calls Init. Init picks
 * an icon sprite and a localized caption with the count in it, based on the gift type. A type that
 * matches none of the branches leaves both widgets as the prefab set them.
 */
using UnityEngine;

public class OverGiftShow : MonoBehaviour {
	
	public UISprite giftMark;
	
	public UILabel giftWord;

	/// <summary>
	/// Each branch pairs a sprite name with a localization key that contains a {0} slot, and
	/// string.Format fills that slot with count; for example, count 3 puts 3 where {0} stood.
	/// </summary>
	public void Init(MissionData.eStarGiftType giftType, int count)
	{
		if(giftType == MissionData.eStarGiftType.Coin){
			
			giftMark.spriteName = "GiftGet6";
			
			giftWord.text = string.Format(Localization.Get("金币x{0}"),count);
			
		} else if(giftType == MissionData.eStarGiftType.Diamond){
			
			giftMark.spriteName = "GiftGet5";
			
			giftWord.text = string.Format(Localization.Get("宝石x{0}"),count);
			
		} else if(giftType == MissionData.eStarGiftType.Energy){
			
			giftMark.spriteName = "GiftGet4";
			
			giftWord.text = string.Format(Localization.Get("体力x{0}"), count);
			
		} else if(giftType == MissionData.eStarGiftType.Grenade){
			
			giftMark.spriteName = "GiftGet1";
			
			giftWord.text = string.Format(Localization.Get("手雷x{0}"), count);		
			
		} else if(giftType == MissionData.eStarGiftType.Health){
			
			giftMark.spriteName = "GiftGet3";
			
			giftWord.text = string.Format(Localization.Get("医疗包x{0}"), count);
			
		} else if(giftType == MissionData.eStarGiftType.RPG){
			
			giftMark.spriteName = "GiftGet2";
			
			giftWord.text = string.Format(Localization.Get("火箭筒x{0}"), count);
			
		} else if(giftType == MissionData.eStarGiftType.XP){
			
			giftMark.spriteName = "GiftGet7";
			
			giftWord.text = string.Format(Localization.Get("经验x{0}"), count);			
			
		}
			
	}

	#region static

	/// <summary>
	/// Creat needs a prefab whose GetGiftMenu component has its OverGift field set.
	/// NGUITools.AddChild parents the new object to the UI root before Init runs on it.
	/// </summary>
	public static void Creat(MissionData.eStarGiftType giftType,int count)
	{
		GameObject prefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/GetGiftMenu", typeof(GameObject));
		GameObject go = NGUITools.AddChild(SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, prefab);
		GetGiftMenu menu = go.GetComponent<GetGiftMenu>();
                       
		OverGiftShow cs = menu.OverGift;
		cs.gameObject.SetActive(true);
		cs.Init(giftType,count);
			
	}

	#endregion
}
