/*
 * Drives the shop menus. EnterShopScene has to run first: it finds SceneCamera, reuses or adds a
 * CameraRotate, loads the gun display data list, hides PlayerCamera, sets the shown part from
 * player data and starts menu music. Each Enter*Menu method then activates one of the three
 * sub-menu objects and deactivates the others, records the mode, passes it to GunRoomManager and
 * sets up that sub-menu. The upgrade and select menus also aim the camera at ShopGunLocator. The
 * upgrade entry points pick the weapon from the shop slot and the part from the display
 * controller, then all lead to EnterUpgradeMenuWithWeaponAndType.
 */
using UnityEngine;
using System.Collections.Generic;
using XmlBridge;
using System;

namespace ShopMenu
{
	public class ShopUIController : MonoBehaviour {

		public UpgradeUIController		ScrUpgradeUI;
		public GetWeaponMenu			ScrGetWeaponUI;
		public SelectWeaponMenu			ScrSelectWeaponUI;
		public DisplayWeaponController	ScrDisplayWeaponController;

		public GameObject	ObjShopUIContainer;

		[HideInInspector]
		public Camera		SceneCamera;
		
		/// <summary>
		/// This stays null until EnterShopScene runs. Every menu method that uses it would throw a
		/// NullReferenceException before then.
		/// </summary>
		private CameraRotate	m_cameraRotate = null;
		public CameraRotate		ScrCameraRotate{
			get{
				return m_cameraRotate;
			}
		}
		
		/// <summary>
		/// This stays null until EnterShopScene loads it. GetGunDisplayDataByName returns null
		/// while it is unset.
		/// </summary>
		private List<object> m_gunDisplayDataList = null;
		public List<object> GunDisplayDataList{
			get{
				return m_gunDisplayDataList;
			}
		}
		
		public enum eShopMenu{
			None 		= 0,	
			Display 	= 1,
			Upgrade 	= 2,
			WeaponsType	= 3,
			Weapons		= 4,
			GetWeapon	= 5,
		}

		private eShopMenu		m_menuMode		= eShopMenu.None;
		public eShopMenu MenuMode{
			get{
				return m_menuMode;
			}
			
			set{
				m_menuMode = value;
			}
		}

		public void EnterShopScene(){

			SceneCamera = GameObject.Find("SceneCamera").GetComponent<Camera>();
			m_cameraRotate = SceneCamera.GetComponent<CameraRotate>();
			// UIController is only assigned when the component is newly added. A CameraRotate
			// already on the camera keeps whatever value it had.
			if(m_cameraRotate == null){
				m_cameraRotate = SceneCamera.gameObject.AddComponent<CameraRotate>();
				m_cameraRotate.UIController = this;
			}

			ObjShopUIContainer.SetActive(true);
			
			// Because of the "as" cast, a result that is not a List<object> leaves the list null
			// instead of throwing.
			m_gunDisplayDataList = ConfigDataUtil.LoadAndImportData(SingletonSpawningMonoBehaviour<AssetManager>.Instance.ResourceManager, 
					"Data/Shop/ShopGunAdditionalData") as List<object>;
			
			SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.button_click_normal,
					false, 0.0f, float.MaxValue, float.MaxValue, new Vector3(0.0f, 0.0f, 0.0f));
			
			GameObject	player_camera = GameObject.Find("PlayerCamera");
			if(player_camera != null){
				player_camera.SetActive(false);
			}
			// The shop part goes through its string form, so that string must be a member name or
			// a numeric value of eUpgradeType. Otherwise Enum.Parse throws ArgumentException.
			ScrDisplayWeaponController.ShowedPart = (RangedWeaponConfig.eUpgradeType)Enum.Parse (
					typeof(RangedWeaponConfig.eUpgradeType), PlayerData.Instance.GetShopPart().ToString());

			SoundManager.Play(SingletonMonoBehaviour<DHSound>.Instance.MenuBGM, true);
		}

		// Use this for initialization
		void Start () {
		
		}

		// Update is called once per frame
		void Update () {
		
		}

		public void changeToNextScene(){
			// This loads the scene at build index 1.
			Application.LoadLevel(1);
		}

		public void AddDisplayPartToShowedWeapon(
				GameObject weapon, string part_name, Vector3 local_pos, Vector3 local_euler)
		{
			// This creates an empty marker object named part_name under the weapon. Its position
			// and rotation are set in the weapon's local space.
			GameObject	shop_part = new GameObject(part_name);
			shop_part.transform.parent = weapon.transform;
			shop_part.transform.localPosition = local_pos;
			shop_part.transform.localEulerAngles = local_euler;
		}
		
		public object GetGunDisplayDataByName(string weapon_name){
			if(m_gunDisplayDataList == null){
				return null;
			}
			
			// Find returns the first match, or null if there is none. An element that is not
			// ShopGunAdditionalData would throw InvalidCastException in the cast.
			object	display_data = m_gunDisplayDataList.Find(delegate(object data){
				return (((ShopGunAdditionalData)data).GunName == weapon_name);
			});
			
			return display_data;
		}
		
		public void EnterUpgradeMenu(){
			// Shop slot 0 selects the primary weapon. Any other value selects the secondary.
			if( PlayerData.Instance.GetShopSlot() == 0){
				EnterUpgradeMenuWithWeapon(
						PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary));
			} else {
				EnterUpgradeMenuWithWeapon(
						PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary));
			}
		}
		
		public void EnterUpgradeMenuWithWeapon(string weapon_name){
			// This keeps whichever part the display controller is currently showing.
			EnterUpgradeMenuWithWeaponAndType(weapon_name, ScrDisplayWeaponController.ShowedPart);
		}
		
		public void EnterUpgradeMenuWithType(RangedWeaponConfig.eUpgradeType type){
			if( PlayerData.Instance.GetShopSlot() == 0){
				EnterUpgradeMenuWithWeaponAndType(
						PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary),
						type);
			} else {
				EnterUpgradeMenuWithWeaponAndType(
						PlayerData.Instance.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary),
						type);
			}
		}
		
		public void EnterUpgradeMenuWithWeaponAndType(string weapon_name, RangedWeaponConfig.eUpgradeType type){
			
			ScrGetWeaponUI.gameObject.SetActive(false);
			ScrUpgradeUI.gameObject.SetActive(true);
			ScrSelectWeaponUI.gameObject.SetActive(false);
			
			ScrDisplayWeaponController.SetShowedWeapon(weapon_name);
					
			// The mode is stored before GunRoomManager.EnterMenu, which receives it.
			m_menuMode = eShopMenu.Upgrade;
			SingletonMonoBehaviour<GunRoomManager>.Instance.EnterMenu(m_menuMode);
			ScrUpgradeUI.EnterUpgradeMenuWithPart(type);
			
			float 		angle;
			Vector3 	pos;
			Vector2		axis;
			// Angle, position and axis come back as out values. They feed SetRotateToPart after
			// the look point and camera type are set.
			ScrDisplayWeaponController.GetUpgradePartLookAngleAndPos(type.ToString(), out angle, out pos, out axis);
			
			// GameObject.Find returns null when no active object is named ShopGunLocator, and then
			// .transform throws.
			m_cameraRotate.setLookingPoint(GameObject.Find("ShopGunLocator").transform.position);
			m_cameraRotate.SetCameraInUpgradeType();
			m_cameraRotate.SetRotateToPart(angle, pos, axis);
		}
		
		public void EnterSelectWeaponMenu(){
			ScrGetWeaponUI.gameObject.SetActive(false);
			ScrUpgradeUI.gameObject.SetActive(false);
			ScrSelectWeaponUI.gameObject.SetActive(true);
			
			m_cameraRotate.setLookingPoint(GameObject.Find("ShopGunLocator").transform.position);
			m_cameraRotate.SetCameraInSelectType();
			
			m_menuMode = eShopMenu.Weapons;
			SingletonMonoBehaviour<GunRoomManager>.Instance.EnterMenu(m_menuMode);
			ScrSelectWeaponUI.InitMenu();
			// This entry point always opens on the Rifle type.
			ScrSelectWeaponUI.EnterWeaponRoomWithType(RangedWeaponConfig.eWeaponType.Rifle);
		}
		
		public void EnterSelectWeaponMenuWithTypeAndName(RangedWeaponConfig.eWeaponType type, string weapon_name){
			ScrGetWeaponUI.gameObject.SetActive(false);
			ScrUpgradeUI.gameObject.SetActive(false);
			ScrSelectWeaponUI.gameObject.SetActive(true);
			
			m_cameraRotate.setLookingPoint(GameObject.Find("ShopGunLocator").transform.position);
			m_cameraRotate.SetCameraInSelectType();
			
			m_menuMode = eShopMenu.Weapons;
			SingletonMonoBehaviour<GunRoomManager>.Instance.EnterMenu(m_menuMode);
			ScrSelectWeaponUI.InitMenu();
			ScrSelectWeaponUI.EnterWeaponRoomWithTypeAndName(type, weapon_name);
		}
		
		/// <summary>
		/// Unlike the other menus, this one leaves the camera as it was.
		/// </summary>
		public void EnterGetWeaponMenu(string weapon_name){
			ScrGetWeaponUI.gameObject.SetActive(true);
			ScrUpgradeUI.gameObject.SetActive(false);
			ScrSelectWeaponUI.gameObject.SetActive(false);
			
			m_menuMode = eShopMenu.GetWeapon;
			SingletonMonoBehaviour<GunRoomManager>.Instance.EnterMenu(m_menuMode);
			ScrGetWeaponUI.InitGetWeaponMenuWithWeapon(weapon_name);
		}
	}
}
