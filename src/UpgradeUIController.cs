/*
 * Runs the shop's weapon part upgrade screen. A scrolling list of part buttons selects the part
 * type by whichever button sits nearest the list's center, and the camera turns to that part.
 * Every frame, Update picks that button, UpgradeWeaponData reads the owned and equipped stages for
 * its type from the player's inventory, and UpdateButtons pushes them to the attribute, button,
 * part and requirement widgets. m_weaponInventory is only assigned in EnterUpgradeMenuWithPart, so
 * that call has to come before the per-frame refresh reads stages. Buying or changing a stage
 * writes the inventory, swaps the attachment model on the displayed gun and slides it into place
 * over later frames. UpgradeAll equips owned stages, then schedules timed coroutines that step
 * each unfinished part to its top stage while the other controls are locked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Weapon;
using ShopMenu;

public class UpgradeUIController : MonoBehaviour
{
	public UIRoot				ShopUIRoot;
	public ShopUIController		ScrShopUIController;
	public UIScrollView			ScrScrollView;
	public ChangePart			ChangePart;
	
	public GameObject			Attributes;
	public UpgradeAttributes	ScrUpgradeAttributes;
	
	public CreateUpgradeOptionList	ScrCreateOptionList;
	public SwapGun			ScrSwapGun;
	public UICenterOnChild  ScrCenterOnChild;
	
	public UpgradeButtons		ScrUpgradeButtons;
	public ExtraEquiptButtons	ScrExtraEquiptButtons;
	public RequiredInfomation	ScrRequiredInfomation;
	
	public GameObject			ObjOptionsBackground;
	public GameObject			ObjTopMask;
	public GameObject			ObjAutoUpgradeButton;
	
	/// <summary>
	/// The list button last seen nearest the scroll view center. Update compares the new nearest
	/// button against it to detect a change of selection, and UpgradeWeaponData parses its name as
	/// the current part type.
	/// </summary>
	private GameObject			m_centeredObj;  
	private string						m_weaponName;
	private RangedWeaponConfigTable	m_weaponConfigTable;
	
	private GameObject			m_upgradeSingle;
	private GameObject			m_upgradeDouble;
	
	/// <summary>
	/// Weapon config recomputed by the display controller after the current stages are applied;
	/// UpdateAttributes receives it as the values to show.
	/// </summary>
	private RangedWeaponConfig		m_showedConfig;
	
	private Inventory						m_weaponInventory;
	/// <summary>
	/// Part type the screen acts on. It is set from the entered part, then overwritten from the
	/// centered button's name on every refresh.
	/// </summary>
	private RangedWeaponConfig.eUpgradeType	m_curUpgradeType;
	/// <summary>
	/// Stage values for the current type as read from the inventory. Purchase compares them against
	/// the set's MaxUpgradeStagePossible, and an equipped stage of -1 makes ChangeAttachmentPart
	/// use the base upgrade config instead of a stage config.
	/// </summary>
	private int							m_upgradeOwned;
	private int							m_upgradeEquiped;
	
	private RangedWeaponUpgradeSet			m_curUpgradeSet;
	
	//here following for attachment change useage
	//only on display
	private GameObject			m_attachedPart;
	/// <summary>
	/// World position the newly attached part slides toward. ChangeAttachmentPart sets it to the
	/// hot spot position and starts the model at a small offset from it.
	/// </summary>
	private Vector3				m_attachPartEndPos;
	
	private DeliveryManager.DeliveryData	m_partDeliveryData;
	private DeliveryMessageBox				m_deliveryBox;
	
	/// <summary>
	/// True from the start of an auto upgrade until AutoUpgradeActionDone clears it, or cleared at
	/// once when the auto upgrade list is empty.
	/// </summary>
	public bool IsAutoUpgrade;
	/// <summary>
	/// Part type names, as enum member strings, that still have stages left to buy;
	/// StartAutoUpgrade parses them back to enum values.
	/// </summary>
	private List<string>		m_autoUpgradeList = new List<string>();
	/// <summary>
	/// Read-only view of the part type the screen is currently acting on.
	/// </summary>
	public RangedWeaponConfig.eUpgradeType CurUpgradeType
	{
		get
		{
			return m_curUpgradeType;
		}
	}
	
	// Use this for initialization
	void Awake ()
	{
	}

	void Start ()
	{
		// Lays out the attribute columns from the widget width before the banner is requested.
		AdaptScreen();
        // A banner is requested when the menu starts, hidden again in OnDisable and shown in OnEnable.
        SingletonMonoBehaviour<BusinessApi>.Instance.RequestBanner(BusinessApi.BannerSize.Banner,BusinessApi.BannerPosition.BottomLeft);
        SingletonMonoBehaviour<BusinessApi>.Instance.showBanner = true;
	}
	
	// Update is called once per frame
	void Update ()
{
		// Nearest button is computed every frame, but it only drives the camera once the option
		// list reports its first reposition.
		GameObject keepObj	= FindNearestObjToCenter();
		
		if(ScrCreateOptionList.IsFirstReposition)
		{
			// A selection change is either the first button found or a different button from the
			// last one; the same button staying centered does nothing here.
			if((m_centeredObj == null && keepObj != null) ||
			   (m_centeredObj != null && keepObj != null && !m_centeredObj.Equals(keepObj)))
			{
				m_centeredObj = keepObj;
				
				SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select);
				//here following for camera rotation
				float rotationAngle;
				Vector3 rotationVec;
				Vector2 cameraOffset;
				// The button's name is the part type name, which the display controller uses to
				// return the look angle, axis and camera offset for that part.
				ScrShopUIController.ScrDisplayWeaponController.GetUpgradePartLookAngleAndPos(keepObj.name, out rotationAngle, out rotationVec,out cameraOffset);
				ScrShopUIController.ScrCameraRotate.setLookingPoint(GameObject.Find("ShopGunLocator").transform.position);
				ScrShopUIController.ScrCameraRotate.SetRotateToPart(rotationAngle, rotationVec,cameraOffset);
			}
		}
		
		// The stage data and widgets are refreshed every frame, so inventory changes made
		// elsewhere show up on the next frame.
		UpdateButtons();
		
		UpdateAttachedPart();
	}
	
	/// <summary>
	/// Entry point when the upgrade screen opens on a given part type. It caches the shown weapon
	/// and the inventory, builds the option list scrolled to that type and records the centered
	/// button so Update does not treat the first frame as a selection change.
	/// </summary>
	public void EnterUpgradeMenuWithPart(RangedWeaponConfig.eUpgradeType up_type)
	{
		m_weaponName		= ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName;
		m_weaponConfigTable	= ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponConfigTable;
		
		m_weaponInventory	= PlayerData.Instance.WeaponInventory;
		m_curUpgradeType = up_type;
		
		ScrCreateOptionList.InitListWithIndex((int)up_type);
		
		m_centeredObj = ScrCenterOnChild.centeredObject;
		
		UpdateButtons();
		
		// The extra equip buttons only make sense for a weapon shown from the Extra slot, since
		// only such a weapon can still be armed as main or backup.
		if(ScrShopUIController.ScrDisplayWeaponController.DisplaySlot != DisplayWeaponController.eDisplayWeaponSlot.Extra)
		{
			ScrExtraEquiptButtons.gameObject.SetActive(false);
		}
		else
		{
			ScrExtraEquiptButtons.gameObject.SetActive(true);
		}
		
		// The top mask is only turned on while an auto upgrade runs; entering the screen always
		// clears it.
		ObjTopMask.SetActive(false);
	}
	
	/// <summary>
	/// Returns the list button closest to the center of the scroll panel, or null when the list is
	/// empty.
	/// </summary>
	GameObject FindNearestObjToCenter()
	{
		if(ScrCreateOptionList.ButtonList.Count==0)
		{
			return null;
		}
		var corners=ScrScrollView.panel.worldCorners;
		// worldCorners of an NGUI panel run bottom-left, top-left, top-right, bottom-right, so
		// averaging index 0 and 2 gives the panel center.
		var worldMiddle=(corners[2]+corners[0])*0.5f;
		
		var panelTransform		= ScrScrollView.panel.cachedTransform;
		// Distances are measured in the panel's local space so they stay consistent however the
		// panel is scaled or placed in the world.
		var localCenter			= panelTransform.InverseTransformPoint(worldMiddle);
		
		GameObject closestObj	= ScrCreateOptionList.ButtonList[0].gameObject;

		Vector3 localClosestPos	= panelTransform.InverseTransformPoint(closestObj.transform.position);
		float minDistance		= Mathf.Abs((localClosestPos - localCenter).magnitude);

		// Select the closest item to the center rather than any at random.
		for (int i = 1; i < ScrCreateOptionList.ButtonList.Count; i++)
		{
			GameObject obj			= ScrCreateOptionList.ButtonList[i].gameObject;
			Vector3 objLocalPos		= panelTransform.InverseTransformPoint(obj.transform.position);
			
			Vector3 distanceVec		= objLocalPos - localCenter;
			float distance		= Mathf.Abs(distanceVec.magnitude);
			
			// Strict comparison keeps the earlier button on a tie, so two equally distant buttons
			// resolve to the lower index.
			if(minDistance > distance)
			{
				minDistance = distance;
				closestObj = obj;
			}
		}
		return closestObj;
	}
	
	/// <summary>
	/// Reloads the weapon and stage state for the centered part type. It also shows the auto
	/// upgrade button if at least one part type, counted from index 1, is still below its top
	/// stage.
	/// </summary>
	void UpgradeWeaponData()
	{
		m_weaponName		= ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName;
		m_weaponConfigTable	= ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponConfigTable;
		
		if(m_centeredObj != null)
		{
			// Enum.Parse throws ArgumentException when the button name is not a member of
			// eUpgradeType, so list buttons must be named exactly after the part types.
			m_curUpgradeType	= (RangedWeaponConfig.eUpgradeType)System.Enum.Parse(typeof(RangedWeaponConfig.eUpgradeType), m_centeredObj.name);
			
			ScrShopUIController.ScrDisplayWeaponController.ShowedPart	= m_curUpgradeType;
			// Stores the selected part in player data, keyed by its enum value.
			PlayerData.Instance.SetShopPart((int)m_curUpgradeType);
		}
		
		m_upgradeOwned		= m_weaponInventory.GetMaxUpgradeStageOwnedForItem(m_weaponName, m_curUpgradeType);
		m_upgradeEquiped	= m_weaponInventory.GetUpgradeForItem(m_weaponName, m_curUpgradeType);
		m_curUpgradeSet		= m_weaponConfigTable.GetUpgradeSet(m_curUpgradeType);
		
		
		// Hidden first and only switched back on inside the loop, so it ends visible exactly when
		// some part set still has a stage left to own.
		ObjAutoUpgradeButton.SetActive(false);
		for(int i = 1;i < (int)RangedWeaponConfig.eUpgradeType.MaxUpgradeType;i++)
		{
			RangedWeaponUpgradeSet upSet = m_weaponConfigTable.GetUpgradeSet((RangedWeaponConfig.eUpgradeType)i);
			// A weapon may have no upgrade set for a type; those types are skipped rather than
			// counted as unfinished.
			if(upSet != null)
			{
				int up_owned = m_weaponInventory.GetMaxUpgradeStageOwnedForItem(m_weaponName, (RangedWeaponConfig.eUpgradeType)i);
				if(up_owned < upSet.MaxUpgradeStagePossible)
				{
					ObjAutoUpgradeButton.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Asks the display controller to rebuild the shown weapon's config from the current stages,
	/// then caches the result for the attribute widget.
	/// </summary>
	void CalWeaponData()
	{
		//ShowConfig
		ScrShopUIController.ScrDisplayWeaponController.RecalShowedWeaponConfig();
		
		m_showedConfig		= ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponConfig;
	}
	
	/// <summary>
	/// Per-frame refresh; state must be read and the config recomputed before any widget update,
	/// because every widget below is fed those fresh values.
	/// </summary>
	void UpdateButtons()
	{
		UpgradeWeaponData();
		CalWeaponData();
		
		ChangePart.UpdateChangePart(m_curUpgradeType, m_upgradeEquiped, m_upgradeOwned);
		
		ScrSwapGun.UpdateSwapGun(ScrShopUIController.ScrDisplayWeaponController.DisplaySlot);
		
		ScrUpgradeAttributes.UpdateAttributes(m_curUpgradeType, m_weaponConfigTable, m_showedConfig, m_upgradeEquiped, m_upgradeOwned);
		
		ScrUpgradeButtons.UpdateUpgradeButtons(m_weaponName, DeliveryManager.Instance, m_curUpgradeType, m_curUpgradeSet, m_upgradeEquiped, m_upgradeOwned);
		
		ScrRequiredInfomation.UpdateRequirementList(m_curUpgradeType);
	}
	
	/// <summary>
	/// Soft currency purchase of the next stage. The price comes from the stage one above the
	/// equipped one, so with stage 2 equipped the stage 3 config's SoftCurrencyCost is charged.
	/// </summary>
	public void UpgradePartWithSC()
	{
	    Debug.Log("UpgradePartWithSC");
		RangedWeaponConfig up_config	= m_curUpgradeSet.GetUpgrade(m_upgradeEquiped + 1);
		
		int currency_owned				= PlayerData.Instance.SoftCurrency;
		int currency_cost				= up_config.SoftCurrencyCost;
		
		UpgradePart(currency_owned, currency_cost, 0);
	}
	
	/// <summary>
	/// Hard currency counterpart of UpgradePartWithSC, reading HardCurrencyCost from the next
	/// stage's config and passing currency type 1.
	/// </summary>
	public void UpgradePartWithHC()
	{
	    Debug.Log("UpgradePartWithHC");
		RangedWeaponConfig up_config 	= m_curUpgradeSet.GetUpgrade(m_upgradeEquiped + 1);
		int currency_owned				= PlayerData.Instance.HardCurrency;
		int currency_cost				= up_config.HardCurrencyCost;
		
		UpgradePart(currency_owned, currency_cost, 1);
	}
	
	/// <summary>
	/// currency_type 0 means soft currency and any other value means hard currency. The stage is
	/// raised before the currency is taken, and the analytics entry is sent after both.
	/// </summary>
	void UpgradePart(int currency_owned, int currency_cost, int currency_type)
	{
		SoundManager.playSoundZR(SingletonMonoBehaviour<DHSound>.Instance.button_click_select);
		
		// A purchase is only allowed below the top stage, when the highest owned stage is also the
		// equipped one. Otherwise the click only refreshes the option buttons.
		if(m_upgradeOwned < m_curUpgradeSet.MaxUpgradeStagePossible)
		{
			if(m_upgradeEquiped == m_upgradeOwned)
			{
				// Equal cost and balance is enough; for example, 500 owned against a 500 cost buys
				// the stage and leaves 0.
				if(currency_cost <= currency_owned)
				{
                    UpdatePart();
					if(currency_type == 0)
					{
						PlayerData.Instance.AddCurrency(Enums.eCurrency.Soft, -currency_cost, PlayerData.eCurrencyFrom.Bank);
					}
					else
                    {
                        // The hard currency purchase is also reported to Umeng as a buy of one
                        // "Upgrade" item at this cost.
                        Umeng.GA.Buy("Upgrade", 1, currency_cost);
						PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard, -currency_cost, PlayerData.eCurrencyFrom.Bank);
					}
					string weaponName=ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName;
					// Read after UpdatePart has incremented the stage, so the logged level is the
					// new one: buying from stage 1 logs "lvl2".
					string atributeLvl = m_upgradeEquiped.ToString();

					string atributeName = m_curUpgradeType.ToString();

					string atribute_type=currency_type.ToString();
					
					string cost=currency_cost.ToString();

					// Event payload format is weapon/part/lvlN/costtypeT/cost, for example
					// "<weapon>/Sight/lvl2/costtype0/500" for a soft currency buy of stage 2.
					string str = weaponName + "/" + atributeName + "/lvl" + atributeLvl + "/costtype" + atribute_type + "/" + cost;
					Umeng.Analytics.Event("UpgradeWeapon_Lvl_Type_Money", str);

				}
				else
				{
					// A short balance opens the matching shortfall prompt, the coin purchase page
					// for soft currency or the hard currency box for hard currency.
					if(currency_type == 0)
					{
                        //not enough coin
                        BuyPage.initPage(BuyPage.PageType.NotEnoughCoin,25000);
					}
					else
					{
						NotEnoughHC.ShowBox(ShopUIRoot.gameObject);
					}
					Debug.Log("you need more money to upgrade!");
				}
			}
		}
		
		// Runs on every click, whether or not a stage was bought, so the option buttons always
		// reflect the current stages.
		ScrCreateOptionList.UpdateButtonShows(m_centeredObj);
	}
    /// <summary>
    /// Advances the current part by one stage, used both by purchases and by each auto upgrade
    /// step. The stage counters must change before ChangeAttachmentPart, which picks the model from
    /// the equipped stage, and the data reload afterwards refreshes the stats shown.
    /// </summary>
    void UpdatePart()
    {
        //here following for add upgrade button action
        m_upgradeEquiped++;
        m_upgradeOwned++;
        // Both counters were equal before the increment, so these two writes store the same stage
        // value as owned and equipped.
        m_weaponInventory.SetMaxUpgradeStageOwnedForItem(m_weaponName, m_curUpgradeType, m_upgradeEquiped);
        m_weaponInventory.SetUpgradeForItem(m_weaponName, m_curUpgradeType, m_upgradeOwned);
        ChangeAttachmentPart();
        AddSparkle();
        UpgradeWeaponData();
        CalWeaponData();
        ScrRequiredInfomation.GoToDisqualifiedPart();
    }
	/// <summary>
	/// Pays hard currency to finish a part delivery at once. The price comes from DeliveryManager
	/// for the time left until the current part's delivery arrives, measured from now.
	/// </summary>
	public void GetImmediately()
	{
		string weaponName = ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName;
		int	hardCurrencyNeed = DeliveryManager.GetImmediatelyHCNeed(DeliveryManager.Instance.GetArriveTimeSpan(weaponName, m_curUpgradeType.ToString(), DateTime.Now));
		if(PlayerData.Instance.HardCurrency >= hardCurrencyNeed)
		{
			// The delivery is marked arrived first and the currency taken afterwards; neither
			// happens when the balance is short.
			DeliveryManager.Instance.AddToArrivedList(weaponName, m_curUpgradeType.ToString());
			PlayerData.Instance.AddCurrency(Enums.eCurrency.Hard, -hardCurrencyNeed, PlayerData.eCurrencyFrom.Bank);
		}
		else
		{
			NotEnoughHC.ShowBox(ShopUIRoot.gameObject);
		}

		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select);
		
	}
	/// <summary>
	/// Spawns a two second sparkle effect on the shown gun at the per-gun position stored for the
	/// current part type, turned to match that part's transform.
	/// </summary>
	void AddSparkle()
	{
		GameObject sparkle = Resources.Load("Kill_Shot_FX/Prefabs/GunShop/GunShop_Sparkle") as GameObject;
		GameObject obj = Instantiate(sparkle) as GameObject;
		// Parented to the shown weapon so the local positions taken from the gun's display data
		// are relative to the gun.
		obj.transform.parent = ScrShopUIController.ScrDisplayWeaponController.ShowedWeapon.transform;

		var upgradePart = ScrShopUIController.ScrDisplayWeaponController.ShowedWeapon.FindChildByName(m_curUpgradeType.ToString());
		ShopGunAdditionalData shopGunAdditionalData = (ShopGunAdditionalData)ScrShopUIController.GetGunDisplayDataByName(ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName);
		// Only seven part types have a sparkle position; for any other type the effect keeps the
		// position it had after parenting.
		if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Muzzle)
		{
			obj.transform.localPosition = shopGunAdditionalData.SparkleMuzzlePos;
		}
		else if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Sight)
		{
			obj.transform.localPosition = shopGunAdditionalData.SparkleSightPos;
		}
		else if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Magazine)
		{
			obj.transform.localPosition = shopGunAdditionalData.SparkleMagazinePos;
		}
		else if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Ammo)
		{
			obj.transform.localPosition = shopGunAdditionalData.SparkleAmmoPos;
		}
		else if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Infrared)
		{
			obj.transform.localPosition = shopGunAdditionalData.SparkleInfraredPos;
		}
		else if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Barrel)
		{
			obj.transform.localPosition = shopGunAdditionalData.SparkleBarrelPos;
		}
		else if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Stock)
		{
			obj.transform.localPosition = shopGunAdditionalData.SparkleStockPos;
		}
		// upgradePart comes from a child lookup by the part type name, so the gun model needs a
		// child named after each part type.
		obj.transform.rotation		= upgradePart.transform.rotation;
		
		// Destroy with a delay of 2 removes the effect two seconds later without any further
		// bookkeeping.
		Destroy(obj, 2);

		SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.fx_upgrate_weapon_part);
	}
	
	/// <summary>
	/// Equips the next owned stage without buying anything. Nothing changes once equipped reaches
	/// owned, but the buttons and data are refreshed either way.
	/// </summary>
	public void AddPart()
	{
		if(m_upgradeEquiped < m_upgradeOwned)
		{
			m_upgradeEquiped++;
			m_weaponInventory.SetUpgradeForItem(m_weaponName, m_curUpgradeType, m_upgradeEquiped);
			ChangeAttachmentPart();
			
			SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select);
		}
		
		ScrCreateOptionList.UpdateButtonShows(m_centeredObj);
		UpgradeWeaponData();
		CalWeaponData();
		ScrRequiredInfomation.GoToDisqualifiedPart();
	}
	
	/// <summary>
	/// Equips the previous stage. The check lets the stage reach -1, which ChangeAttachmentPart
	/// treats as the base upgrade; buttons and data are refreshed whether or not it moved.
	/// </summary>
	public void MinusPart()
	{
		if(m_upgradeEquiped >= 0)
		{
			m_upgradeEquiped--;
			m_weaponInventory.SetUpgradeForItem(m_weaponName, m_curUpgradeType, m_upgradeEquiped);
			ChangeAttachmentPart();
			
			SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_select);
		}
		
		ScrCreateOptionList.UpdateButtonShows(m_centeredObj);
		UpgradeWeaponData();
		CalWeaponData();
		ScrRequiredInfomation.GoToDisqualifiedPart();
	}
	
	/// <summary>
	/// Replaces the displayed model for the current part with the one for the equipped stage, or
	/// the base upgrade at stage -1. Only Muzzle, Sight and Magazine have models here; for them the
	/// new model is attached at its hot spot and then moved 0.15 units away so UpdateAttachedPart
	/// can slide it back in.
	/// </summary>
	void ChangeAttachmentPart()
	{
		var weaponInfo		= ScrShopUIController.ScrDisplayWeaponController.ShowedWeapon.GetComponent<WeaponInfo>();
		var upSet			= m_weaponConfigTable.GetUpgradeSet(m_curUpgradeType);
	
		RangedWeaponConfig config	= null;
		if(m_upgradeEquiped > -1)
		{
			config	= upSet.GetUpgrade(m_upgradeEquiped);
		}
		else
		{
			config	= m_weaponConfigTable.GetBaseUpgrade(m_curUpgradeType);
		}
		
		if(weaponInfo == null)
		{
			Debug.Log("check the RangedWeapon on ShowWeapon");
		}
		
		if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Muzzle)
		{
			// A missing config or an empty AssetKey means this stage has no muzzle model, so the
			// else branch removes the current one.
			if((config != null) && (config.AssetKey != null))   
			{				
				Assert.Check((config != null));
				
				var assetData			= ConfigDataManager.Instance.GetMuzzleAttachmentAssetData(config.AssetKey);
				var muzzlePath			= assetData.ModelPath;
				Assert.Check(!string.IsNullOrEmpty(muzzlePath));
				
				Debug.Log("muzzlePath" + muzzlePath);
				
				var muzzleObj			= SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(muzzlePath, typeof(GameObject)) as GameObject;
				var muzzleInstance		= Instantiate(muzzleObj) as GameObject;

                // Asset data is assigned before the old asset is destroyed and the new one set, so
                // the attachment always carries the data of the model it is about to hold.
                weaponInfo.MuzzleAttachment.AssetData = assetData;

				if(weaponInfo.MuzzleAttachment.Asset != null)
				{
					DestroyImmediate(weaponInfo.MuzzleAttachment.Asset);
				}
			
				m_attachedPart	= muzzleInstance;

				weaponInfo.MuzzleAttachment.SetAsset(muzzleInstance);
				weaponInfo.MuzzleAttachment.AttachTo(weaponInfo.gameObject, weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Muzzle]);
				
				m_attachedPart = muzzleInstance;
				// The hot spot position after attaching is taken as the resting place; the
				// instance is then pushed 0.15 units along world z to start the slide from there.
				m_attachPartEndPos	= weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Muzzle].position;
				
				Vector3 initPos = m_attachPartEndPos + new Vector3(0.0f, 0.0f, 0.15f);
				muzzleInstance.transform.position = initPos;
			}
			else
			{
				DestroyImmediate(weaponInfo.MuzzleAttachment.Asset);
			}

		}
		else if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Sight)
		{
			
			if((config != null) && (config.AssetKey != null))   
			{			
				var assetData			= ConfigDataManager.Instance.GetSightAssetData(config.AssetKey);
				var sightPath			= assetData.ModelPath;
				Assert.Check(!string.IsNullOrEmpty(sightPath));
				
				Debug.Log("sightPath" + sightPath);
				
				var sightObj			= SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(sightPath, typeof(GameObject)) as GameObject;
				var sightInstance		= Instantiate(sightObj) as GameObject;
				
                weaponInfo.Sight.AssetData = assetData;

				if(weaponInfo.Sight.Asset != null)
				{
					DestroyImmediate(weaponInfo.Sight.Asset);
				}
				
				weaponInfo.Sight.SetAsset(sightInstance);
				weaponInfo.Sight.AttachTo(weaponInfo.gameObject, weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Sight]);

				m_attachedPart = sightInstance;
				m_attachPartEndPos	= weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Sight].position;
				
				// Sights start 0.15 units above their resting place and slide down onto the gun.
				Vector3 initPos = m_attachPartEndPos + new Vector3(0.0f, 0.15f, 0.0f);
				sightInstance.transform.position = initPos;
			}
			else
			{
				DestroyImmediate(weaponInfo.Sight.Asset);
			}
		}
		else if(m_curUpgradeType == RangedWeaponConfig.eUpgradeType.Magazine)
		{
			if((config != null) && (config.AssetKey != null))   
			{
			    // Magazines resolve through an asset path, not attachment asset data, so no
			    // AssetData is stored on the magazine attachment.
			    AssetPath assetPath = ConfigDataManager.Instance.GetMagazineAssetPath(config.AssetKey);
				var magazinePath		= assetPath.Path;
				Assert.Check(!string.IsNullOrEmpty(magazinePath));
				
				Debug.Log("magazinePath" + magazinePath);
				
				var magazineObj			= SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(magazinePath, typeof(GameObject)) as GameObject;
				var magazineInstance	= Instantiate(magazineObj) as GameObject;
				
				if(weaponInfo.Magazine.Asset != null)
				{
					DestroyImmediate(weaponInfo.Magazine.Asset);
				}
				
				m_attachedPart = magazineInstance;
				weaponInfo.Magazine.SetAsset(magazineInstance);
				weaponInfo.Magazine.AttachTo(weaponInfo.gameObject, weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Magazine]);
				
				m_attachedPart      = magazineInstance;
				m_attachPartEndPos	= weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Magazine].position;
				
				// Magazines start 0.15 units below their resting place and slide up into the gun.
				Vector3 initPos = m_attachPartEndPos + new Vector3(0.0f, -0.15f, 0.0f);
				magazineInstance.transform.position = initPos;
			}
			else
			{
				DestroyImmediate(weaponInfo.Magazine.Asset);
			}
		}
		else
		{
			// Types without a swappable model clear the sliding part so UpdateAttachedPart stops
			// moving anything.
			m_attachedPart = null;
		}
		
	}
	
	/// <summary>
	/// Each frame moves the last attached model a step toward its hot spot position using
	/// MathUtil.SmoothTo with the frame's delta time.
	/// </summary>
	void UpdateAttachedPart()
	{
		if(m_attachedPart != null)
		{
			var currentPos	= m_attachedPart.transform.position;
			var newPos		= MathUtil.SmoothTo(currentPos, m_attachPartEndPos, 0.9f, Time.deltaTime, 0.9f);
			
			m_attachedPart.transform.position = newPos;
		}
	}
	
	/// <summary>
	/// Maps a mission recommendation statistic to the first part, in a fixed priority order, whose
	/// equipped stage is still below its top stage. It returns the part's button name, or null when
	/// all candidates are maxed or the statistic has no mapping. Power tries Ammo, Barrel, then
	/// Muzzle; Stability tries Stock, Muzzle, then Barrel.
	/// </summary>
	public string GetRequiredPartNameByType(MissionData.eRecommendationStatisticType st)
	{
		string buttonName		= null;
		
		if(st == MissionData.eRecommendationStatisticType.Power)
		{
			// Compares the equipped stage, not the highest owned one, against the set's maximum.
			var upOwned		= m_weaponInventory.GetUpgradeForItem(m_weaponName, RangedWeaponConfig.eUpgradeType.Ammo);
			var maxUp		= m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Ammo).MaxUpgradeStagePossible;
			if(upOwned < maxUp)
			{
				// The returned strings are the part type names, which are also the option button
				// names that ToRequiredPart looks up.
				buttonName	= "Ammo";
			}
			else
			{
				upOwned		= m_weaponInventory.GetUpgradeForItem(m_weaponName, RangedWeaponConfig.eUpgradeType.Barrel);
				maxUp		= m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Barrel).MaxUpgradeStagePossible;
				if(upOwned < maxUp)
				{
					buttonName	= "Barrel";
				}
				else
				{
					upOwned		= m_weaponInventory.GetUpgradeForItem(m_weaponName, RangedWeaponConfig.eUpgradeType.Muzzle);
					maxUp		= m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Muzzle).MaxUpgradeStagePossible;
					if(upOwned < maxUp)
					{
						buttonName	= "Muzzle";
					}
				}
			}
		}
		else if(st == MissionData.eRecommendationStatisticType.MaxZoom)
		{
			var upOwned		= m_weaponInventory.GetUpgradeForItem(m_weaponName, RangedWeaponConfig.eUpgradeType.Sight);
			var maxUp		= m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Sight).MaxUpgradeStagePossible;
			if(upOwned < maxUp)
			{
				buttonName	= "Sight";
			}
		}
		else if(st == MissionData.eRecommendationStatisticType.Magazine)
		{
			var upOwned		= m_weaponInventory.GetUpgradeForItem(m_weaponName, RangedWeaponConfig.eUpgradeType.Magazine);
			var maxUp		= m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Magazine).MaxUpgradeStagePossible;
			if(upOwned < maxUp)
			{
				buttonName	= "Magazine";
			}
		}
		else if(st == MissionData.eRecommendationStatisticType.Stability)
		{
			var upOwned		= m_weaponInventory.GetUpgradeForItem(m_weaponName, RangedWeaponConfig.eUpgradeType.Stock);
			var maxUp		= m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Stock).MaxUpgradeStagePossible;
			if(upOwned < maxUp)
			{
				buttonName	= "Stock";
			}
			else
			{
				upOwned		= m_weaponInventory.GetUpgradeForItem(m_weaponName, RangedWeaponConfig.eUpgradeType.Muzzle);
				maxUp		= m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Muzzle).MaxUpgradeStagePossible;
				if(upOwned < maxUp)
				{
					buttonName	= "Muzzle";
				}
				else
				{
					upOwned		= m_weaponInventory.GetUpgradeForItem(m_weaponName, RangedWeaponConfig.eUpgradeType.Barrel);
					maxUp		= m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Barrel).MaxUpgradeStagePossible;
					if(upOwned < maxUp)
					{
						buttonName	= "Barrel";
					}
				}
			}
		}
		else if(st == MissionData.eRecommendationStatisticType.Infrared)
		{
			RangedWeaponUpgradeSet upSet = m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Infrared);
			// Infrared is the only branch that checks for a missing upgrade set, returning null
			// when the weapon has none.
			if(upSet == null)
			{
				Debug.Log("maybe sth wrong with mission data about Infrared!!");
				return null;
			}
			var upOwned		= m_weaponInventory.GetUpgradeForItem(m_weaponName, RangedWeaponConfig.eUpgradeType.Infrared);
			var maxUp		= m_weaponConfigTable.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Infrared).MaxUpgradeStagePossible;
			if(upOwned < maxUp)
			{
				buttonName	= "Infrared";
			}
		}
		
		return buttonName;
	}
	
	/// <summary>
	/// Scrolls the option list so the named button is centered and returns it, or returns null for
	/// a null or unknown name. Once centering moves the list, Update sees a new nearest button and
	/// turns the camera to that part.
	/// </summary>
	public GameObject ToRequiredPart(string button_name)
	{
		if(button_name != null)
		{
			var obj			= ScrCreateOptionList.GetButtonWithName(button_name);
			
			if(obj != null)
			{
				ScrCreateOptionList.ScrCenterOnChild.CenterOn(obj.transform);
				
				return obj;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Shows another weapon while keeping the same part type selected. It rebuilds the list at that
	/// type's index and records which slot the shown weapon belongs to.
	/// </summary>
	public void SwapGunTo(string weapon_name)
	{
		// The click sound plays only when the weapon actually changes.
		if(!string.Equals(weapon_name, ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName))
		{
			//here following is for sounds
			SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal);
		}
		
		// Captured before the swap so the rebuilt list opens on the part the player was looking
		// at.
		var upgradePart		= m_curUpgradeType;
		
		ScrShopUIController.ScrDisplayWeaponController.SwapGunTo(weapon_name);
		
		ScrCreateOptionList.InitListWithIndex((int)upgradePart);
		
		// Shop slot 0 is the primary weapon and 1 the secondary. A weapon in neither slot leaves
		// the stored shop slot as it was and shows the extra equip buttons.
		if(string.Equals(weapon_name, PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary)))
		{
			ScrExtraEquiptButtons.gameObject.SetActive(false);
			PlayerData.Instance.SetShopSlot(0);
		}
		else if(string.Equals(weapon_name, PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary)))
		{
			ScrExtraEquiptButtons.gameObject.SetActive(false);
			PlayerData.Instance.SetShopSlot(1);
		}
		else
		{
			ScrExtraEquiptButtons.gameObject.SetActive(true);
		}
		
        ScrRequiredInfomation.Visibility(weapon_name);
	}
	
	public void SwapToMain()
	{
		SwapGunTo(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));
	}
	
	public void SwapToBackup()
	{
		SwapGunTo(PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary));
	}
	
	/// <summary>
	/// Puts the shown weapon into the primary slot, then reshows it so SwapGunTo records it as slot
	/// 0.
	/// </summary>
	public void ExtraWeaponArmedAsMain()
	{
		PlayerData.Instance.SetWeaponForSlot(ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName, PlayerData.eWeaponSlot.Primary);
		
		SwapGunTo(ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName);
		
		ScrExtraEquiptButtons.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Puts the shown weapon into the secondary slot, then reshows it so SwapGunTo records it as
	/// slot 1.
	/// </summary>
	public void ExtraWeaponArmedAsBackup()
	{
		PlayerData.Instance.SetWeaponForSlot(ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName, PlayerData.eWeaponSlot.Secondary);
		
		SwapGunTo(ScrShopUIController.ScrDisplayWeaponController.ShowedWeaponName);
		
		ScrExtraEquiptButtons.gameObject.SetActive(false);
	}

	/// <summary>
	/// The three steps must run in this order: owned stages are equipped first, so the list and the
	/// stage counts read by StartAutoUpgrade start from the highest owned stage.
	/// </summary>
	public void UpgradeAll()
	{
		Debug.Log("upgrade all");
		PrepareMaxOwnedParWeapon();
		PrepareUpgradeList();
		StartAutoUpgrade();
	}
	
	/// <summary>
	/// For each part type with an upgrade set, equips the highest owned stage if a lower one is
	/// equipped. The matching Muzzle, Sight or Magazine model is swapped in place at its hot spot
	/// without the slide used by ChangeAttachmentPart.
	/// </summary>
	void PrepareMaxOwnedParWeapon()
	{
		WeaponInfo weaponInfo		= ScrShopUIController.ScrDisplayWeaponController.ShowedWeapon.GetComponent<WeaponInfo>();
		if(weaponInfo == null)
		{
			Debug.Log("check the RangedWeapon on ShowWeapon");
		}
		for(int i = 0;i < (int)RangedWeaponConfig.eUpgradeType.MaxUpgradeType;i++)
		{
			RangedWeaponUpgradeSet upSet = m_weaponConfigTable.GetUpgradeSet((RangedWeaponConfig.eUpgradeType)i);
			if(upSet != null)
			{
				int up_owned = m_weaponInventory.GetMaxUpgradeStageOwnedForItem(m_weaponName, (RangedWeaponConfig.eUpgradeType)i);
				int up_equiped = m_weaponInventory.GetUpgradeForItem(m_weaponName, (RangedWeaponConfig.eUpgradeType)i);
				// Only types with an unequipped owned stage are touched; for example, owned 3 with
				// equipped 1 becomes equipped 3, while owned 2 with equipped 2 is left alone.
				if(up_equiped < up_owned)
				{
					up_equiped = up_owned;
					m_weaponInventory.SetUpgradeForItem(m_weaponName, (RangedWeaponConfig.eUpgradeType)i, up_owned);
					// Reloads the state after each inventory write so the option buttons updated
					// next reflect the stage just equipped.
					UpgradeWeaponData();
					CalWeaponData();
					ScrCreateOptionList.UpgradeOptionButtons();
					RangedWeaponConfig config	= null;
					if(up_equiped > -1)
					{
						config	= upSet.GetUpgrade(up_equiped);
					}
					else
					{
						config	= m_weaponConfigTable.GetBaseUpgrade((RangedWeaponConfig.eUpgradeType)i);
					}
					if(i == (int)RangedWeaponConfig.eUpgradeType.Muzzle)
					{
						if((config != null) && (config.AssetKey != null))   
						{				
							Assert.Check((config != null));

							var assetData			= ConfigDataManager.Instance.GetMuzzleAttachmentAssetData(config.AssetKey);
							var muzzlePath			= assetData.ModelPath;
							Assert.Check(!string.IsNullOrEmpty(muzzlePath));

							Debug.Log("muzzlePath" + muzzlePath);

							var muzzleObj			= SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(muzzlePath, typeof(GameObject)) as GameObject;
							var muzzleInstance		= Instantiate(muzzleObj) as GameObject;

                            weaponInfo.MuzzleAttachment.AssetData = assetData;

							if(weaponInfo.MuzzleAttachment.Asset != null)
							{
								DestroyImmediate(weaponInfo.MuzzleAttachment.Asset);
							}
					
							weaponInfo.MuzzleAttachment.SetAsset(muzzleInstance);
							weaponInfo.MuzzleAttachment.AttachTo(weaponInfo.gameObject, weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Muzzle]);
						}
						else
						{
							DestroyImmediate(weaponInfo.MuzzleAttachment.Asset);
						}
            		}
					else if(i == (int)RangedWeaponConfig.eUpgradeType.Sight)
					{
						if((config != null) && (config.AssetKey != null))   
						{			
							var assetData			= ConfigDataManager.Instance.GetSightAssetData(config.AssetKey);
							var sightPath			= assetData.ModelPath;
							Assert.Check(!string.IsNullOrEmpty(sightPath));
							
							Debug.Log("sightPath" + sightPath);
						
							var sightObj			= SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(sightPath, typeof(GameObject)) as GameObject;
							var sightInstance		= Instantiate(sightObj) as GameObject;
							
                            weaponInfo.Sight.AssetData = assetData;

							if(weaponInfo.Sight.Asset != null)
							{
								DestroyImmediate(weaponInfo.Sight.Asset);
							}
						
							weaponInfo.Sight.SetAsset(sightInstance);
							weaponInfo.Sight.AttachTo(weaponInfo.gameObject, weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Sight]);
						}
						else
						{
							DestroyImmediate(weaponInfo.Sight.Asset);
						}
					}
					else if(i == (int)RangedWeaponConfig.eUpgradeType.Magazine)
					{
						if((config != null) && (config.AssetKey != null))   
						{
						    AssetPath assetPath = ConfigDataManager.Instance.GetMagazineAssetPath(config.AssetKey);
							var magazinePath		= assetPath.Path;
							Assert.Check(!string.IsNullOrEmpty(magazinePath));
							
							Debug.Log("magazinePath" + magazinePath);
							
							var magazineObj			= SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(magazinePath, typeof(GameObject)) as GameObject;
							var magazineInstance	= Instantiate(magazineObj) as GameObject;
							
							if(weaponInfo.Magazine.Asset != null)
							{
								DestroyImmediate(weaponInfo.Magazine.Asset);
							}
							
							weaponInfo.Magazine.SetAsset(magazineInstance);
							weaponInfo.Magazine.AttachTo(weaponInfo.gameObject, weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Magazine]);
						}
						else
						{
							DestroyImmediate(weaponInfo.Magazine.Asset);
						}
					}
					else
					{
						m_attachedPart = null;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the list of part type names whose highest owned stage is below the set's top stage,
	/// in enum order; types without an upgrade set are skipped.
	/// </summary>
	void PrepareUpgradeList()
	{
		m_autoUpgradeList.Clear();
		for(int i = 0;i < (int)RangedWeaponConfig.eUpgradeType.MaxUpgradeType;i++)
		{
			RangedWeaponUpgradeSet upSet = m_weaponConfigTable.GetUpgradeSet((RangedWeaponConfig.eUpgradeType)i);
			if(upSet != null)
			{
				int up_owned = m_weaponInventory.GetMaxUpgradeStageOwnedForItem(m_weaponName, (RangedWeaponConfig.eUpgradeType)i);
				if(up_owned < upSet.MaxUpgradeStagePossible)
				{
					m_autoUpgradeList.Add(((RangedWeaponConfig.eUpgradeType)i).ToString());
				}
			}
		}
	}

	/// <summary>
	/// Locks the screen and schedules the whole auto upgrade as coroutines started at once, each
	/// waiting for its own delay. Every upgrade step calls UpdatePart directly, so no currency is
	/// checked or spent. Each step acts on the current part type, which Update keeps deriving from
	/// the centered button.
	/// </summary>
	void StartAutoUpgrade()
	{
		IsAutoUpgrade = true;
		ScrUpgradeButtons.Hide();
		ObjAutoUpgradeButton.SetActive(false);
		ScrSwapGun.EnableOrDis(false);
		this.ChangePart.EnableOrDis(false);
		ScrRequiredInfomation.EnableOrDis(false);
		ObjOptionsBackground.GetComponent<BoxCollider>().enabled = false;
		ObjTopMask.SetActive(true);
		ScrCreateOptionList.EnableOrDis(false);

		// The inventory is marked as upgrading before the list is checked; AutoUpgradeActionDone
		// later marks it done.
		m_weaponInventory.SetAutoUpgrade(m_weaponName,(int)ItemSlotSaveData.AutoUpgradeStatus.UPGRADING);

		if(m_autoUpgradeList.Count == 0)
		{
			IsAutoUpgrade = false;
			Debug.Log("sth wrong with auto-upgrade list,check it!");
			// Returns before scheduling anything, so AutoUpgradeActionDone does not run for this
			// call.
			return;
		}
		float up_time = 0f;
		//moveto 1st part
		ToRequiredPart(m_autoUpgradeList[0]);
		//upgrade 1st part
		StartCoroutine(AutoUpgradeActionUpgrade(UpdatePart, 0.7f));
		// Delays accumulate from 0: each upgrade step adds 0.7 seconds and each scroll to a new
		// part adds 0.9 seconds.
		up_time += 0.7f;
		//follow part
		for(int i = 0; i < m_autoUpgradeList.Count; i++)
		{
			RangedWeaponConfig.eUpgradeType upgradePart = (RangedWeaponConfig.eUpgradeType)System.Enum.Parse(typeof(RangedWeaponConfig.eUpgradeType), m_autoUpgradeList[i]);
			RangedWeaponUpgradeSet upSet = m_weaponConfigTable.GetUpgradeSet(upgradePart);
			// Read when the schedule is built, before any step runs, so the loop counts steps from
			// the stages equipped by PrepareMaxOwnedParWeapon.
			int up_equiped = m_weaponInventory.GetUpgradeForItem(m_weaponName, upgradePart);
			StartCoroutine(AutoUpgradeActionRotate(ToRequiredPart, m_autoUpgradeList[i], up_time));
			up_time += 0.9f;
			
			// Worked example with Sight at stage 1 and Magazine at stage 0, both with a top stage
			// of 3 and 2 respectively. The first Sight step is at 0.7 s and Sight is also scrolled
			// to at 0.7 s, its j loop starts at 2 and adds one step at 1.6 s. Magazine is scrolled
			// to at 2.3 s, with steps at 3.2 s and 3.9 s. Done fires at 4.6 s.
			for(int j = i == 0 ? up_equiped+1 : up_equiped; j < upSet.MaxUpgradeStagePossible; j++)
			{
				//upgrade 1st part has done,so do j + 1	
				StartCoroutine(AutoUpgradeActionUpgrade(UpdatePart, up_time));
				up_time += 0.7f;
			}
		}
		
		StartCoroutine(AutoUpgradeActionDone(up_time));
	}

	/// <summary>
	/// Waits the given delay, then scrolls the list to the named part through the passed function.
	/// </summary>
	IEnumerator AutoUpgradeActionRotate(System.Func<string,GameObject> rotateTo, string name, float delaytime)
	{
		yield return new WaitForSeconds(delaytime);
		rotateTo(name);
	}
	
	/// <summary>
	/// Waits the given delay, runs one upgrade step, then refreshes the option buttons so the new
	/// stage shows.
	/// </summary>
	IEnumerator AutoUpgradeActionUpgrade(System.Action upgrade, float delaytime)
	{
		yield return new WaitForSeconds(delaytime);
		upgrade();
		ScrCreateOptionList.UpgradeOptionButtons();
	}
	
	/// <summary>
	/// Scheduled after the last step; it unlocks every control disabled by StartAutoUpgrade, hides
	/// the top mask and marks the weapon's auto upgrade as done.
	/// </summary>
	IEnumerator AutoUpgradeActionDone(float delaytime)
	{
		yield return new WaitForSeconds(delaytime);
		IsAutoUpgrade = false;
		ScrUpgradeButtons.Show();
		ScrSwapGun.EnableOrDis(true);
		this.ChangePart.EnableOrDis(true);
		ScrRequiredInfomation.EnableOrDis(true);
		ObjOptionsBackground.GetComponent<BoxCollider>().enabled = true;
		ScrCreateOptionList.EnableOrDis(true);
		ObjTopMask.SetActive(false);

		m_weaponInventory.SetAutoUpgrade(m_weaponName,(int)ItemSlotSaveData.AutoUpgradeStatus.HAVEDONE);
	}

	/// <summary>
	/// Splits the widget width into five equal columns and places the attribute panels, dividers,
	/// upgrade markers and swap control on them. With width 1000, f is 200: damage to thermal
	/// centers land at -400, -200, 0, 200 and 400. The four slices land at -300, -100, 100 and 300,
	/// and each panel is sized to 190 wide.
	/// </summary>
	void AdaptScreen()
	{
		Vector2 localSize = gameObject.GetComponent<UIWidget>().localSize;
		float f=localSize.x/5.0f;
		if(Attributes != null)
		{
			UIWidget widget = Attributes.GetComponent<UIWidget>();
			
			float panelHeight =  widget.localSize.y;
			
			GameObject amoDamage = Attributes.FindChildByName("damage");
			amoDamage.transform.localPosition = new Vector3(-localSize.x/2 + f/2, amoDamage.transform.localPosition.y, amoDamage.transform.localPosition.z);
			// Dividing by 1.05 leaves a small gap around each column; for a 200 wide column the
			// panel gets (int)(200 / 1.05) = 190.
			amoDamage.GetComponent<UIWidget>().SetDimensions((int)(f/1.05f), (int)(panelHeight/1.05f));
			
			GameObject amoAccuracy = Attributes.FindChildByName("accuracy");
			amoAccuracy.transform.localPosition = new Vector3(-localSize.x/2 + f*3/2, amoAccuracy.transform.localPosition.y, amoAccuracy.transform.localPosition.z);
			amoAccuracy.GetComponent<UIWidget>().SetDimensions((int)(f/1.05f), (int)(panelHeight/1.05f));

			GameObject amoRange = Attributes.FindChildByName("fullzoom");
			amoRange.transform.localPosition = new Vector3(-localSize.x/2 + f*5/2, amoRange.transform.localPosition.y, amoRange.transform.localPosition.z);
			amoRange.GetComponent<UIWidget>().SetDimensions((int)(f/1.05f), (int)(panelHeight/1.05f));

			GameObject amoCapacity = Attributes.FindChildByName("magsize");
			amoCapacity.transform.localPosition = new Vector3(-localSize.x/2 + f*7/2, amoCapacity.transform.localPosition.y, amoCapacity.transform.localPosition.z);
			amoCapacity.GetComponent<UIWidget>().SetDimensions((int)(f/1.05f), (int)(panelHeight/1.05f));

			GameObject amoThermal = Attributes.FindChildByName("thermal");
			amoThermal.transform.localPosition = new Vector3(-localSize.x/2 + f*9/2, amoThermal.transform.localPosition.y, amoThermal.transform.localPosition.z);
            amoThermal.GetComponent<UIWidget>().SetDimensions((int)(f/1.05f), (int)(panelHeight/1.05f));
			for(int i = 0;i < 4;++i)
			{
				GameObject slice = Attributes.FindChildByName("Slice"+i);
				slice.transform.localPosition = new Vector3(-localSize.x/2 + f*(i+1), slice.transform.localPosition.y, slice.transform.localPosition.z);
			}

			GameObject refAmmo = Attributes.FindChildByName("AmmoUpgradeRef");
			// With width 1000 the ammo marker sits at -500 + 100 * 1.1 = -390, slightly right of
			// the damage column center.
			refAmmo.transform.localPosition = new Vector3(-localSize.x/2 + f/2*1.1f, refAmmo.transform.localPosition.y, refAmmo.transform.localPosition.z);
			GameObject refBarrel = Attributes.FindChildByName("BarrelUpgradeRef");
			refBarrel.transform.localPosition = new Vector3(-localSize.x/2 + f, refBarrel.transform.localPosition.y, refBarrel.transform.localPosition.z);
			GameObject refMuzzle = Attributes.FindChildByName("MuzzleUpgradeRef");
			refMuzzle.transform.localPosition = new Vector3(-localSize.x/2 + f, refMuzzle.transform.localPosition.y, refMuzzle.transform.localPosition.z);
			GameObject refStock = Attributes.FindChildByName("StockUpgradeRef");
			refStock.transform.localPosition = new Vector3(-localSize.x/2 + f*3/2, refStock.transform.localPosition.y, refStock.transform.localPosition.z);
			GameObject refSight = Attributes.FindChildByName("SightUpgradeRef");
			refSight.transform.localPosition = new Vector3(-localSize.x/2 + f*5/2, refSight.transform.localPosition.y, refSight.transform.localPosition.z);
			GameObject refMagazine = Attributes.FindChildByName("MagazineUpgradeRef");
			refMagazine.transform.localPosition = new Vector3(-localSize.x/2 + f*7/2, refMagazine.transform.localPosition.y, refMagazine.transform.localPosition.z);
			GameObject refThermal = Attributes.FindChildByName("ThermalUpgradeRef");
            refThermal.transform.localPosition = new Vector3(-localSize.x / 2 + f * 9 / 2, refThermal.transform.localPosition.y, refThermal.transform.localPosition.z);
		}
		if(ScrSwapGun.gameObject != null)
		{
			// The swap control sits on the boundary between the second and third columns, at -100
			// for a width of 1000.
			ScrSwapGun.gameObject.transform.localPosition = new Vector3(-localSize.x/2+f*2, ScrSwapGun.gameObject.transform.localPosition.y, ScrSwapGun.gameObject.transform.localPosition.z);
			
		}

	}
	
	void OnEnable()
	{
		// Analytics page tracking starts here and ends in OnDisable with the same page name, so
		// each visit to the screen is timed as one page view.
		Umeng.Analytics.PageBegin("武器升级");
        SingletonMonoBehaviour<BusinessApi>.Instance.showBanner = true;
	}
	
	void OnDisable()
	{
		Umeng.Analytics.PageEnd("武器升级");
        SingletonMonoBehaviour<BusinessApi>.Instance.showBanner = false;
	}
}
