// Stand-in for the business SDK (store purchases, banners and interstitial ads): no purchase is
// ever paid here, and no ad is shown.
using System;
using UnityEngine;

public class BusinessApi : MonoBehaviour
{
	public enum BannerSize { Banner }

	public enum BannerPosition { Bottom, BottomLeft }

	public string pid_chaozi = "pid_chaozi";
	public string pid_tuhao = "pid_tuhao";
	public string pid_baoshi = "pid_baoshi";
	public string pid_huojiantong = "pid_huojiantong";
	public string pid_zhencha = "pid_zhencha";
	public string pid_yiliao = "pid_yiliao";

	public bool showBanner;
	public bool showInterstitial;

	static BusinessApi s_instance;

	/// <summary>The SDK's object, "BusinessApi", made on first use.</summary>
	public static BusinessApi Instance
	{
		get
		{
			if (s_instance == null) s_instance = FindObjectOfType<BusinessApi>() ?? new GameObject("BusinessApi").AddComponent<BusinessApi>();
			return s_instance;
		}
	}

	public void RequestBanner(BannerSize size, BannerPosition position) { }

	/// <summary>Asks the store for a purchase; the stand-in's store answers unpaid, so nothing is granted.</summary>
	public void PurchaseProduct(string productId)
	{
		Debug.Log("purchase " + productId + ": not paid");
	}
}

public static class BusinessConfig
{
	/// <summary>The date the SDK's configuration sets for the full game.</summary>
	public static readonly DateTime DeadLine = new DateTime(2015, 1, 1);
}

public static class AppStoreBusiness
{
	/// <summary>Asks the player to rate the game in the store: no store here.</summary>
	public static void CreatStar() { Debug.Log("store rating asked"); }
}
