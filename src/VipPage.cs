/*
 * A popup for buying VIP status. vipButton grants VIP at once when DiamondPage.isInfinite is set,
 * and otherwise goes through BuyVip. GetVip records a 3.00 payment with Umeng GA, sets VIP and
 * closes the page.
 */
using UnityEngine;

public class VipPage : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void vipButton ()
	{
		if(DiamondPage.isInfinite){
			PlayerData.Instance.SetVip(1);
			Destroy(gameObject);
			return;
		}
		BuyVip();
		Umeng.Analytics.Event("ClickVip","ClickBuy");
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
	}

	public void BuyVip() 
	{

	}

	public void GetVip(string pay_code)
	{
		Umeng.GA.Pay(3.00,Umeng.GA.PaySource.移动,0);
		Umeng.Analytics.Event("BuyDiamond","VIP");
		PlayerData.Instance.SetVip(1);
		Destroy (gameObject);
	}

	public void CancelButton(){
		Umeng.Analytics.Event("ClickVip","ClickCancel");
		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
		Destroy (gameObject);
	}

	public static void Creat(){
		
		GameObject gameObj = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/VipPage", typeof(GameObject));
		GameObject menu = NGUITools.AddChild(GameObject.Find("UI Root"), gameObj);
		// The instance is renamed VipPage instead of keeping the (Clone) suffix.
		menu.name = "VipPage";
	}
}
