/*
 * Builds and swaps the 3D weapon models shown in the shop, and keeps the stats of the shown weapon
 * up to date. SetShowedWeapon(string) matches a name against the player's primary and secondary
 * slots and rebuilds that slot's model through CreateWeapon; a name in neither slot is built as an
 * extra weapon. The private slot overload then activates that model, hides the other two and loads
 * its config table. CreateWeapon loads the model, fits its sight, muzzle and magazine, adds shop
 * display parts and aligns the gun to a scene locator, while Update recomputes the combined config
 * every frame.
 */
using UnityEngine;
using System;
using Weapon;

public class DisplayWeaponController : MonoBehaviour
{
	public ShopMenu.ShopUIController ShopUIRootController;

	/// <summary>
	/// Only set when Awake adds a new FactoryWorker component; it stays null if the object already
	/// had one.
	/// </summary>
	Weapon.FactoryWorker m_weaponFactoryWorker;

	string m_showedWeaponName;

	RangedWeaponConfigTable m_showedWeaponConfigTable;

	RangedWeaponConfig m_showedConfig;

	/// <summary>
	/// One cached model per display slot; each is destroyed and rebuilt when its weapon is shown
	/// again.
	/// </summary>
	GameObject m_primaryWeapon;

	GameObject m_secondaryWeapon;

	GameObject m_extraWeapon;
	/// <summary>
	/// Kept because, unlike the primary and secondary weapons, the extra weapon's name cannot be
	/// read back from the player's slots.
	/// </summary>
	string m_extraWeaponName;

	public enum eDisplayWeaponSlot
	{
		Primary,
		Secondary,
		Extra
	}

	eDisplayWeaponSlot m_displayWeaponSlot;

	public string ShowedWeaponName
	{
		get{ return m_showedWeaponName;}
	}
	public RangedWeaponConfigTable ShowedWeaponConfigTable
	{
		get{ return m_showedWeaponConfigTable;}
	}
	public RangedWeaponConfig ShowedWeaponConfig
	{
		get{ return m_showedConfig;}
	}
	
	public GameObject ShowedWeapon
	{
		set{ m_showedWeapon = value;}
		get{ return m_showedWeapon;}
	}
	public eDisplayWeaponSlot DisplaySlot
	{
		set{ m_displayWeaponSlot = value;}
		get{ return m_displayWeaponSlot;}
	}
	public RangedWeaponConfig.eUpgradeType ShowedPart {set{m_showedPartType = value;}get{return m_showedPartType;}}
	public string ExtraWeaponName{get{return m_extraWeaponName;}}
	/// <summary>
	/// Shop part category currently selected; Awake overwrites this Barrel default with the value
	/// saved in player data.
	/// </summary>
	RangedWeaponConfig.eUpgradeType m_showedPartType = RangedWeaponConfig.eUpgradeType.Barrel;

	GameObject m_showedWeapon;
	void Awake()
	{
		if(GetComponent<Weapon.FactoryWorker>() == null){

			m_weaponFactoryWorker = gameObject.AddComponent<Weapon.FactoryWorker>();
		}
		// Converts the saved shop part to the enum through its string form, so that string must
		// match an eUpgradeType member name or Enum.Parse throws.
		m_showedPartType =  (RangedWeaponConfig.eUpgradeType)Enum.Parse(typeof(RangedWeaponConfig.eUpgradeType),PlayerData.Instance.GetShopPart().ToString());
	}	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rebuilds the combined stats every frame so that upgrades installed elsewhere show at
		// once; it needs a weapon to have been shown first, since that is what sets the config
		// table.
		RecalShowedWeaponConfig();
	}

	//set weapon display with name of the weapon 
	public void SetShowedWeapon(string weapon_name)
	{
		// A name equal to the primary slot's weapon is checked first, so a weapon found in both
		// slots is shown as primary.
		string primaryWeapon = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary);
		string secondaryWeapon = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);

		//primary
		if(string.Equals(weapon_name, primaryWeapon))
		{
			
			if(m_primaryWeapon != null){
				Destroy(m_primaryWeapon);
			}
			// The old model is destroyed before rebuilding so the new one carries the current
			// upgrade parts.
			m_primaryWeapon = CreateWeapon(PlayerData.eWeaponSlot.Primary);
			
			SetShowedWeapon(eDisplayWeaponSlot.Primary);
		}
		//secondary
		else if(string.Equals(weapon_name,secondaryWeapon))
		{
			
			if(m_secondaryWeapon != null){
				Destroy(m_secondaryWeapon);
			}
			
			m_secondaryWeapon = CreateWeapon(PlayerData.eWeaponSlot.Secondary);
		
			SetShowedWeapon(eDisplayWeaponSlot.Secondary);
		}
		//extra
		else
		{
			// Any name not in an equipped slot becomes the extra weapon and replaces whatever
			// extra model was shown before.
			if(m_extraWeapon != null)
			{
				Destroy(m_extraWeapon);
			}
				m_extraWeapon = CreateWeapon(weapon_name);
				m_extraWeaponName = weapon_name;

			SetShowedWeapon(eDisplayWeaponSlot.Extra);
		}

	}
	
	/// <summary>
	/// Makes the given slot's model the active one with its panels visible, deactivates the other
	/// two, records its name, then loads its config table and recomputes the stats. Primary and
	/// Secondary expect their model to exist; Extra changes nothing unless an extra model exists,
	/// but the table is still reloaded from the current name.
	/// </summary>
	void SetShowedWeapon(eDisplayWeaponSlot slot)
	{
		switch (slot)
		{
		case eDisplayWeaponSlot.Primary:
			m_displayWeaponSlot = eDisplayWeaponSlot.Primary;
			m_showedWeapon = m_primaryWeapon;
			
			m_showedWeapon.SetActive(true);
			m_showedWeapon.GetComponent<ShowedWeapon>().SetPanelsVisiable(true);
			if(m_secondaryWeapon != null)
			{
			m_secondaryWeapon.GetComponent<ShowedWeapon>().SetPanelsVisiable(false);
			m_secondaryWeapon.SetActive(false);
			}
			
			m_showedWeaponName = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary);
				
				if(m_extraWeapon != null)
				{
					m_extraWeapon.GetComponent<ShowedWeapon>().SetPanelsVisiable(false);
					m_extraWeapon.SetActive(false);
				}

			break;
		case eDisplayWeaponSlot.Secondary:
			m_displayWeaponSlot = eDisplayWeaponSlot.Secondary;
			m_showedWeapon = m_secondaryWeapon;

			m_showedWeapon.SetActive(true);
			m_showedWeapon.GetComponent<ShowedWeapon>().SetPanelsVisiable(true);
			if(m_primaryWeapon != null)
			{
			m_primaryWeapon.GetComponent<ShowedWeapon>().SetPanelsVisiable(false);
				m_primaryWeapon.SetActive(false);
			}
			m_showedWeaponName = PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary);
			if(m_extraWeapon != null)
			{
				m_extraWeapon.GetComponent<ShowedWeapon>().SetPanelsVisiable(false);
				m_extraWeapon.SetActive(false);
			}
			break;
		case eDisplayWeaponSlot.Extra:
			if(m_extraWeapon != null){

			m_displayWeaponSlot = eDisplayWeaponSlot.Extra;
			m_showedWeapon = m_extraWeapon;
			
			m_showedWeapon.SetActive(true);
			m_showedWeapon.GetComponent<ShowedWeapon>().SetPanelsVisiable(true);
			if(m_primaryWeapon != null)
			{
				m_primaryWeapon.GetComponent<ShowedWeapon>().SetPanelsVisiable(false);
				m_primaryWeapon.SetActive(false);
			}
			if(m_secondaryWeapon != null)
			{
				m_secondaryWeapon.GetComponent<ShowedWeapon>().SetPanelsVisiable(false);
				m_secondaryWeapon.SetActive(false);
			}
			
			m_showedWeaponName = m_extraWeaponName;
			
			}

				break;
		default:
			break;
		}

				// The table must be loaded before RecalShowedWeaponConfig, which reads it.
				m_showedWeaponConfigTable = Factory.GetWeaponConfigTable(m_showedWeaponName);
				RecalShowedWeaponConfig();
		ShopGunAdditionalData data =  (ShopGunAdditionalData)ShopUIRootController.GetGunDisplayDataByName(m_showedWeaponName);
	}

	/// <summary>
	/// Starts from the combined base data and folds in one installed upgrade per type. Example: for
	/// i = 0 the type is (eUpgradeType)1, the inventory gives the installed index for that type,
	/// the table's upgrade set turns that index into a config, and Combine merges it in. Types with
	/// no upgrade set, or no config at that index, are skipped.
	/// </summary>
	public void RecalShowedWeaponConfig()
	{
		m_showedConfig = m_showedWeaponConfigTable.CalcCombinedBaseData();


		// Visits enum values 1 to 9; value 0 is not combined here.
		for(int i = 0 ; i < 9 ; i ++ )
		{
			RangedWeaponConfig.eUpgradeType upgrade_type = (RangedWeaponConfig.eUpgradeType)(1+i);
			int installed_part = PlayerData.Instance.WeaponInventory.GetUpgradeForItem(m_showedWeaponName,upgrade_type);

			RangedWeaponUpgradeSet upgrade_set = m_showedWeaponConfigTable.GetUpgradeSet(upgrade_type);
			if(upgrade_set != null)
			{

				RangedWeaponConfig upgrade_config = upgrade_set.GetUpgrade(installed_part);
				if(upgrade_config != null)
				{
					m_showedConfig.Combine(upgrade_config);
				}
			}
		}
	}
	
	public void SwapGunTo(string weapon_name)
	{
		SetShowedWeapon(weapon_name);
	}
	
	/// <summary>
	/// Builds the model of whatever weapon the player has in the given slot.
	/// </summary>
	GameObject CreateWeapon(PlayerData.eWeaponSlot slot)
	{
		return CreateWeapon(PlayerData.Instance.GetWeaponForSlot(slot));
	}
	
	/// <summary>
	/// Instantiates the weapon's model from Resources, returning null if the asset data or the
	/// model is missing. For sight, muzzle and magazine in turn, it picks the installed upgrade
	/// when the player owns the weapon and otherwise the base upgrade, then swaps in that part's
	/// model at its hot spot or removes the part if there is none. Last, it names the object, adds
	/// display parts and places it at ShopGunLocator.
	/// </summary>
	GameObject CreateWeapon(string weapon_name)
	{
		var weaponConfigTable = ConfigDataManager.Instance.GetRangedWeaponConfigTable(weapon_name);
		var weaponConfig = weaponConfigTable.GetBaseConfigData();
		RangedWeaponAssetData data = null;
		data = ConfigDataManager.Instance.GetWeaponAssetData(weaponConfig.AssetKey);
		
		GameObject weaponGameObject = null;
		if(data == null)
		{
			Debug.Log("!!!no no no no no no");
			return null;
		}
		
		GameObject asset  = (GameObject)Resources.Load(data.ModelPath);
		if(asset == null)
		{
			Debug.Log("!!!no no no no no no");
			return null;
		}
		weaponGameObject = UnityEngine.Object.Instantiate(asset) as GameObject;
		WeaponInfo weaponInfo = weaponGameObject.GetComponent<WeaponInfo>();
		// WeaponInfo is only initialised when the prefab lacks one; a prefab that already carries
		// it keeps its own setup.
		if(weaponInfo == null)
		{
			weaponInfo = weaponGameObject.AddComponent<WeaponInfo>();
			weaponInfo.Init( weapon_name, weaponConfigTable);
		}

		Inventory inventory = PlayerData.Instance.WeaponInventory;
		//show sight
		RangedWeaponUpgradeSet upgradeSet = weaponInfo.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Sight);
		RangedWeaponConfig upgradeConfig = null;
		// Staying at -1 means the weapon isn't in the inventory, so the base sight is used instead
		// of an installed index.
		int idx = -1;
		if(inventory.HasItem(weaponInfo.WeaponName))
		{
			idx = inventory.GetUpgradeForItem( weaponInfo.WeaponName, RangedWeaponConfig.eUpgradeType.Sight);
		}
		
		if(idx > -1){
			upgradeConfig = upgradeSet.GetUpgrade(idx);
		}else{
			 upgradeConfig = weaponInfo.ConfigData.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Sight);
		}
		if(upgradeConfig != null && upgradeConfig.AssetKey != null)
		{
			SightAssetData sightData = ConfigDataManager.Instance.GetSightAssetData(upgradeConfig.AssetKey);
			string path = sightData.ModelPath;
			Assert.Check(!System.String.IsNullOrEmpty(path));
			
			Debug.Log("sightPath"+path);
			GameObject obj = SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(path ,typeof(GameObject)) as GameObject;
			GameObject sight = UnityEngine.Object.Instantiate(obj) as GameObject;
			weaponInfo.Sight.AssetData = sightData;
			
			// Any existing sight model is removed before the new one is set, so only one stays
			// attached.
			if( weaponInfo.Sight.Asset != null )
			{
				UnityEngine.Object.DestroyImmediate(weaponInfo.Sight.Asset);
			}
			weaponInfo.Sight.SetAsset(sight);
			weaponInfo.Sight.AttachTo( weaponInfo.gameObject, weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Sight]);
		}else
		{
			UnityEngine.Object.DestroyImmediate(weaponInfo.Sight.Asset);
		}
		
		//show muzzle
		upgradeSet = weaponInfo.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Muzzle);
		 upgradeConfig = null;
		 idx = -1;
		if(inventory.HasItem(weaponInfo.WeaponName))
		{
			idx = inventory.GetUpgradeForItem( weaponInfo.WeaponName, RangedWeaponConfig.eUpgradeType.Muzzle);
		}
		
		if(idx > -1){
			upgradeConfig = upgradeSet.GetUpgrade(idx);
		}else{
			upgradeConfig = weaponInfo.ConfigData.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Muzzle);
		}
		if(upgradeConfig != null && upgradeConfig.AssetKey != null)
		{
			MuzzleAttachmentAssetData muzzleData = ConfigDataManager.Instance.GetMuzzleAttachmentAssetData(upgradeConfig.AssetKey);
			string path = muzzleData.ModelPath;
			Assert.Check(!System.String.IsNullOrEmpty(path));
			
			Debug.Log("muzzlePath"+path);
			GameObject obj = SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(path ,typeof(GameObject)) as GameObject;
			GameObject muzzle = UnityEngine.Object.Instantiate(obj) as GameObject;
			weaponInfo.MuzzleAttachment.AssetData = muzzleData;
			
			if( weaponInfo.MuzzleAttachment.Asset != null )
			{
				UnityEngine.Object.DestroyImmediate(weaponInfo.MuzzleAttachment.Asset);
			}
			weaponInfo.MuzzleAttachment.SetAsset(muzzle);
			weaponInfo.MuzzleAttachment.AttachTo( weaponInfo.gameObject, weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Muzzle]);
		}else
		{
			UnityEngine.Object.DestroyImmediate(weaponInfo.MuzzleAttachment.Asset);
		}

		//show magazine
		upgradeSet = weaponInfo.ConfigData.GetUpgradeSet(RangedWeaponConfig.eUpgradeType.Magazine);
		upgradeConfig = null;
		idx = -1;
		if(inventory.HasItem(weaponInfo.WeaponName))
		{
			idx = inventory.GetUpgradeForItem( weaponInfo.WeaponName, RangedWeaponConfig.eUpgradeType.Magazine);
		}
		if(idx > -1){
			upgradeConfig = upgradeSet.GetUpgrade(idx);
		}else{
		 	upgradeConfig = weaponInfo.ConfigData.GetBaseUpgrade(RangedWeaponConfig.eUpgradeType.Magazine);
		}
		if(upgradeConfig != null && upgradeConfig.AssetKey != null)
		{
			AssetPath magazineData = ConfigDataManager.Instance.GetMagazineAssetPath(upgradeConfig.AssetKey);
			string path = magazineData.Path;

			Assert.Check(!System.String.IsNullOrEmpty(path));
			
			Debug.Log("magazinePath"+path);
			GameObject obj = SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset(path ,typeof(GameObject)) as GameObject;
			GameObject magazine = UnityEngine.Object.Instantiate(obj) as GameObject;
			
			if( weaponInfo.Magazine.Asset != null )
			{
				UnityEngine.Object.DestroyImmediate(weaponInfo.Magazine.Asset);
			}
			weaponInfo.Magazine.SetAsset(magazine);
			weaponInfo.Magazine.AttachTo( weaponInfo.gameObject, weaponInfo.HotSpots[RangedWeaponHotSpots.eType.Magazine]);
		}else
		{
			UnityEngine.Object.DestroyImmediate(weaponInfo.Magazine.Asset);
		}
		weaponGameObject.name = weapon_name;
		
		if(weaponGameObject.GetComponent<ShowedWeapon>() == null)
		{
		ShowedWeapon showWeapon = weaponGameObject.AddComponent<ShowedWeapon>();
			showWeapon.InitWeaponShows(weapon_name, Weapon.Factory.GetWeaponConfigTable(weapon_name));
		}

		// Each named display part is placed at the position from the shop's per-gun data; only
		// ShopLocator also gets a rotation.
		var gun_data = (ShopGunAdditionalData)ShopUIRootController.GetGunDisplayDataByName(weapon_name);
		
		ShopUIRootController.AddDisplayPartToShowedWeapon(weaponGameObject,"ShopLocator",gun_data.ShopLocatorPos,gun_data.ShopLocatorEuler);
		ShopUIRootController.AddDisplayPartToShowedWeapon(weaponGameObject,"Ammo",gun_data.AmmoPos,Vector3.zero);
		ShopUIRootController.AddDisplayPartToShowedWeapon(weaponGameObject,"Magazine",gun_data.MagazinePos,Vector3.zero);
		ShopUIRootController.AddDisplayPartToShowedWeapon(weaponGameObject,"Infrared",gun_data.InfraredPos,Vector3.zero);
		ShopUIRootController.AddDisplayPartToShowedWeapon(weaponGameObject,"Sight",gun_data.SightPos,Vector3.zero);
		ShopUIRootController.AddDisplayPartToShowedWeapon(weaponGameObject,"Stock",gun_data.StockPos,Vector3.zero);
		ShopUIRootController.AddDisplayPartToShowedWeapon(weaponGameObject,"Muzzle",gun_data.MuzzlePos,Vector3.zero);
		ShopUIRootController.AddDisplayPartToShowedWeapon(weaponGameObject,"Barrel",gun_data.BarrelPos,Vector3.zero);


		//to place gun
		GameObject locator = weaponGameObject.FindChildByName("ShopLocator");
		// The gun is moved so that its child ShopLocator lines up with the scene object
		// ShopGunLocator; if either is missing, the gun stays where it was spawned.
		GameObject ShopGunLocator = GameObject.Find("ShopGunLocator");
		if(locator == null || ShopGunLocator == null)
		{
			Debug.Log("without shop locator,can not place a gun!");
			return weaponGameObject;
		}
		
		// C maps the child locator's local space onto the scene locator's world space, and
		// applying it to the gun's own transform gives the pose that puts the child locator on
		// ShopGunLocator. Example, with no rotations: scene locator at (0,1,0), gun at the origin,
		// child locator at (0.5,0,0); C translates by (-0.5,1,0), so the gun ends at (-0.5,1,0)
		// and its locator at (0,1,0).
		Matrix4x4 B = ShopGunLocator.transform.localToWorldMatrix;
		Matrix4x4 A = locator.transform.worldToLocalMatrix;
		Matrix4x4 C = B * A;
		Matrix4x4 gun_matrix = Matrix4x4.TRS(weaponGameObject.transform.localPosition,weaponGameObject.transform.localRotation,Vector3.one);
		Matrix4x4 result = C * gun_matrix;
		// Column 3 of the result is the position, and columns 2 and 1 are the forward and up axes
		// used for the rotation.
		weaponGameObject.transform.position = result.GetColumn(3);
		weaponGameObject.transform.eulerAngles = Quaternion.LookRotation( result.GetColumn(2),result.GetColumn(1)).eulerAngles;
		
		 return weaponGameObject;
	}
	
	//get look angle and position of an upgrade part
	public void GetUpgradePartLookAngleAndPos(  string part_name, out float angle, out Vector3 pos)
	{
		// The angle always comes from the shop data for the shown weapon, even when the part is
		// missing; the position is the part's world position, or zero if it is not found.
		ShopGunAdditionalData data = (ShopGunAdditionalData)ShopUIRootController.GetGunDisplayDataByName(m_showedWeaponName);
		
		GameObject selectedPart = m_showedWeapon.FindChildByName(part_name);
		if(selectedPart != null){
			pos = selectedPart.transform.position;
		}else 
		{
			pos = Vector3.zero;
			angle = 0.0f;
		}
		
		angle = data.GetViewAngleByName(part_name);
 		
	}
	
	/// <summary>
	/// Also returns the view axis; if the shown model has no part of that name, all three outputs
	/// are zero.
	/// </summary>
	public void GetUpgradePartLookAngleAndPos(  string part_name, out float angle, out Vector3 pos, out Vector2 axis)
	{
		ShopGunAdditionalData data = (ShopGunAdditionalData)ShopUIRootController.GetGunDisplayDataByName(m_showedWeaponName);
		
		GameObject selectedPart = m_showedWeapon.FindChildByName(part_name);
		if(selectedPart != null){
			pos = selectedPart.transform.position;
			axis = data.GetViewAxisByName(part_name);
			angle = data.GetViewAngleByName(part_name);
		}else 
		{
			pos = Vector3.zero;
			angle = 0.0f;
			axis = Vector2.zero;
		}
			
	}
}
