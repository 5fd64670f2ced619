/*
 * Shows a diamond or product purchase dialog. Creat instantiates the page under the UI root and
 * activates the sub-page for its type. The buy button starts the matching purchase and the cancel
 * button closes the dialog. Cancelling an RPK or Buy29 page can chain into a Buy2 page, and
 * onClosed is invoked only on cancel.
 */
using UnityEngine;

public class BuyDiamondPage : MonoBehaviour {
	public enum PageType
	{
		RPK,
		Buy29,
		Buy2,
		Buy6,
		Buy6Weapon
	}
	public GameObject buyRPKPage;
	public GameObject buy29Page;
	public GameObject buy2Page;

	public GameObject buy6Page;
	public GameObject buy6WeaponPage;
	public PageType pageType;

	public System.Action<BuyDiamondPage> onClosed;

	public bool onQuitShowDiamond = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BuyButton(){
		SoundManager.PlaySFX(DHSound.Instance.button_click_normal);
		Umeng.Analytics.Event("PayPaneButton", "OK"+pageType);
		if(pageType == PageType.Buy29 ||
		   pageType == PageType.RPK){
			// Buy29 and RPK share one product; the remaining type, Buy2, falls through to the
			// other product below.
			BusinessApi.Instance.PurchaseProduct(BusinessApi.Instance.pid_tuhao);
		}else if(pageType == PageType.Buy6){
			MMBill.BuyMMSuccess(MMBill.ProductId_Model);
			
		}else if(pageType == PageType.Buy6Weapon){
			MMBill.BuyMMSuccess(MMBill.ProductId_RPK);
			
		}else{
			BusinessApi.Instance.PurchaseProduct(BusinessApi.Instance.pid_baoshi);
		}
		Destroy(gameObject);
	}

	public void CancelButton(){
		Umeng.Analytics.Event("PayPaneButton", "Cancle"+pageType);
		if(onQuitShowDiamond){
			if(pageType == PageType.Buy29 ||
			   pageType == PageType.RPK){
				// With onQuitShowDiamond on, cancelling either of these offers opens a Buy2 page
				// in its place.
				Creat(PageType.Buy2);
			}
		}
		if(onClosed!=null){
			onClosed(this);
		}
		Destroy(gameObject);
	}

	public static BuyDiamondPage Creat(PageType type){
		SoundManager.PlaySFX(DHSound.Instance.button_click_next);
		Debug.Log("create");
		// Buy29 and RPK are interchangeable on input: the player gets RPK while the QuinnOsprey
		// weapon is not owned, and Buy29 once it is.
		if(type == PageType.Buy29 ||
		   type == PageType.RPK){
			if(!PlayerData.Instance.WeaponInventory.HasItem("QuinnOsprey")){
				type = PageType.RPK;
			}else{
				type = PageType.Buy29;
			}
		}

		GameObject buyPagePrefab = (GameObject)Main.Instance.ResourceManager.LoadAsset(
			"Prefabs/Menus/BuyDiamondPage",typeof(GameObject)) ;
		
		GameObject page = NGUITools.AddChild(Main.Instance.UIRoot.gameObject, buyPagePrefab);
		BuyDiamondPage pg = page.GetComponent<BuyDiamondPage>();
		if(type == PageType.RPK){
			pg.buyRPKPage.SetActive(true);
		}else if(type == PageType.Buy29){
			pg.buy29Page.SetActive(true);
		}else if(type == PageType.Buy2){
			pg.buy2Page.SetActive(true);
		}else if(type == PageType.Buy6){
			pg.buy6Page.SetActive(true);
		}else if(type == PageType.Buy6Weapon){
			pg.buy6WeaponPage.SetActive(true);
		}
		// Stored so the buttons know which purchase and analytics label apply.
		pg.pageType = type;
		return pg;
	}
}
