/*
 * A persistent singleton that plays rewarded video ads and grants the reward. Callers set giftType
 * and then call Show, where the online config value VideoShow picks which provider is checked. The
 * availability callback shows that provider, or the other one if it is unavailable. The
 * video-finished callback grants the reward chosen by giftType. Start hooks both callbacks onto
 * IOSADVideoManager.
 */
using UnityEngine;
using Umeng;
public class VideoAD : MonoBehaviour {
	public enum GiftType{
		Diamond = 0,
		Grenade = 1,
		Health = 2,
		RPG = 3,
	}

	private static VideoAD _instance;
	public static VideoAD Instance {
		get{
			return _instance;
		}
	}
	public GiftType giftType;

	void Awake ()
	{
		DontDestroyOnLoad(this);
		// Whichever instance woke last becomes Instance, which stays null until one wakes.
		_instance = this;
	}

	void Start () {
		IOSADVideoManager.Instance.onVideoFinish = new IOSADVideoManager.OnVideoFinish(OnVideoFinish);
		IOSADVideoManager.Instance.onCheckVideoAvailabelFinish = new IOSADVideoManager.OnCheckVideoAvailabelFinish(OnCheckVideoFinish);
	}

	public void Show(){
		string tmp = UmengGame.GetConfigParamForKey ("VideoShow");
		if (string.IsNullOrEmpty (tmp)) {
			return;		
		}


		// Only "1" (YouMi) and "2" (Domob) start a check; other non-empty values return without
		// any action.
		if (tmp == "1") {
			Umeng.Analytics.Event("VideoTouch","YouMi");
			IOSADVideoManager.Instance.CheckAvailabel(IOSADVideoManager.Type.YouMi);
		}else if(tmp == "2"){
			Umeng.Analytics.Event("VideoTouch","Domob");
			IOSADVideoManager.Instance.CheckAvailabel(IOSADVideoManager.Type.Domob);
		}
	}

	public bool IsShow(){
		string tmp = UmengGame.GetConfigParamForKey ("VideoShow");
		if (string.IsNullOrEmpty (tmp)) {
			return false;		
		}


		// Any non-empty value other than "0" counts as enabled.
		if (tmp == "0") {
			return false;
		}else {
			return true;
		}
	}

	private void OnCheckVideoFinish (IOSADVideoManager.Type type,bool isAvalible)
	{
		if (type == IOSADVideoManager.Type.YouMi) {
			if (isAvalible) {
				IOSADVideoManager.Instance.Show(IOSADVideoManager.Type.YouMi);
				Umeng.Analytics.Event("VideoShow","YouMi");
			} else {				
				// When the checked provider is unavailable, the other one is shown without its own
				// availability check.
				IOSADVideoManager.Instance.Show(IOSADVideoManager.Type.Domob);
				Umeng.Analytics.Event("VideoShow","Domob");
			}
		} else if (type == IOSADVideoManager.Type.Domob) {
			if (isAvalible) {
				
				IOSADVideoManager.Instance.Show(IOSADVideoManager.Type.Domob);
				Umeng.Analytics.Event("VideoShow","Domob");
			} else {
				IOSADVideoManager.Instance.Show(IOSADVideoManager.Type.YouMi);
				Umeng.Analytics.Event("VideoShow","YouMi");
			}
		}
	}
	
	private void OnVideoFinish ()
	{
		if (giftType == GiftType.Diamond) {
			// Random.Range with int arguments excludes the maximum, so this grants 50 to 499 gems.
			int tmp = 50 + Random.Range(0,450);
			PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard, tmp,PlayerData.eCurrencyFrom.Gifting);
			GetWordEffect.Creat("恭喜获得"+tmp+"宝石");

			Umeng.Analytics.Event("VideoGet","Diamond");
		}else if(giftType == GiftType.Grenade){
			PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolTelephoto, 1);
			GetWordEffect.Creat("恭喜获得一个手雷");

			Umeng.Analytics.Event("VideoGet","Grenade");
		}else if(giftType == GiftType.RPG){
			PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolBullet, 1);
			GetWordEffect.Creat("恭喜获得一个火箭筒");

			Umeng.Analytics.Event("VideoGet","RPG");
		}else if(giftType == GiftType.Health){
			PlayerData.Instance.AddToolCurrency(Enums.eTool.ToolSlow, 1);
			GetWordEffect.Creat("恭喜获得一个医疗包");

			Umeng.Analytics.Event("VideoGet","Health");
		}
		Debug.Log("OnVideoFinish");
		
	}
}
